/*
 * Adds state to a WinForms tree node: chunk count and data, the active chunk, offsets and
 * pointers, parent nodes and an XML node.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Halo_2_Beta_Map;
using MetaEditor.Controls;
using MetaEditor.Classes;
using System.Xml;

namespace MetaEditor
{
    public class ReflexiveNode : TreeNode
    {
        public int ActiveChunkNumber;
        public int[] ChunkData
        {
            get;
            set;
        }
        public uint ChunkCount;
        public string Size = "0";
        public int Offset;
        public uint Pointer;
        public int RawPointer;
        public List<ReflexiveNode> Parents = new List<ReflexiveNode>();
        public XmlNode Node;
    }
}
