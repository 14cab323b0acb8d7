/*
 * Builds a tree of a tag's nested blocks from an XML plugin, then turns the fields of one block
 * chunk into editor controls filled with values read from the map file. ReadPlugin walks the
 * plugin's struct elements, reading each block's chunk count and pointer from the map, and hangs
 * them under a root named Main that is anchored at the selected tag's meta offset. PopulateControl
 * runs GetControls on a worker thread. GetControls stores the block and chunk in shared state,
 * then builds a control for each field element and calls a reader that seeks to the chunk start
 * plus the field offset. The callback then swaps the finished array into the panel on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using Halo_2_Beta_Map;

namespace MetaEditor
{
    /// <summary>
    /// Holds the map, the selected tag and the block and chunk of the last GetControls call. Every
    /// field reader finds its position through that block and chunk via ChunkStart, so the readers
    /// give meaningful offsets only after GetControls has set them.
    /// </summary>
    public class PluginReader
    {
        /// <summary>
        /// Path of the plugin XML that ReadPlugin loads with XmlDocument.Load.
        /// </summary>
        private string plugpath;
        private Halo2BMap map;
        private string plugintype;
        /// <summary>
        /// Panel whose children the callback replaces. The callback reads this field when it runs,
        /// so it fills whichever panel the most recent PopulateControl stored.
        /// </summary>
        private FlowLayoutPanel Control;
        /// <summary>
        /// Block whose fields are being read. GetControls sets it, and ChunkStart and GetTagIDValue
        /// take every offset from it.
        /// </summary>
        private ReflexiveNode reflexnode;
        /// <summary>
        /// Chunk index passed to the last GetControls call; the readers themselves use
        /// ReflexNode.ActiveChunkNumber.
        /// </summary>
        private int chunknum;
        /// <summary>
        /// Tag chosen by the caller. Its MetaOffset becomes the root block's Pointer in ReadPlugin
        /// and the base for tag references in the root block in GetTagIDValue.
        /// </summary>
        private Halo_2_Beta_Map.Map.IndexEntry SelectedTag;

        public ReflexiveNode ReflexNode
        {
            get { return reflexnode; }
            set { reflexnode = value; }
        }

        private int ChunkNumber
        {
            get { return chunknum; }
            set { chunknum = value; }
        }

        public Halo2BMap Map
        {
            get { return map; }
            set { map = value; }
        }

        public string PluginType
        {
            get { return plugintype; }
            set { plugintype = value; }
        }

        public string PluginPath
        {
            get { return plugpath; }
            set { plugpath = value; }
        }

        /// <summary>
        /// Signature used with Control.Invoke to run CtrlInvoke on the thread that owns the panel.
        /// </summary>
        protected delegate void InvokeControl(FlowLayoutPanel ControlToBeInvoked, Control[] Collection);

        /// <summary>
        /// Matches GetControls so it can be started with BeginInvoke and finished with EndInvoke in
        /// the callback.
        /// </summary>
        protected delegate Control[] LoadMeta(ReflexiveNode ReflexNode, int ChunkNumber, bool ShowBits);

        /// <summary>
        /// Only stores the path, map and selected tag; no file is opened until ReadPlugin or
        /// GetControls runs.
        /// </summary>
        public PluginReader(string PluginPath, 
                            Halo_2_Beta_Map.Map.IndexEntry SelectedFile,
                            string Extension,
                            Halo2BMap Map)
        {
            this.PluginPath = PluginPath;
            this.Map = Map;
            SelectedTag = SelectedFile;

        }

        /// <summary>
        /// Queues the loading of one block chunk and returns at once; the panel is filled later by
        /// LoadMetaAsyncCallback. ShowBits is always true on this path, so unnamed bitmask bits
        /// stay visible. Ctrl is passed by ref, but only its current value is stored.
        /// </summary>
        public void PopulateControl(ref FlowLayoutPanel Ctrl, 
                                    ReflexiveNode ReflexNode, 
                                    int ChunkNumber)
        {
            Control = Ctrl;
            LoadMeta Loader = new LoadMeta(GetControls);
            // BeginInvoke runs GetControls on a thread-pool thread and names LoadMetaAsyncCallback
            // to run on that same thread when it finishes.
            Loader.BeginInvoke(ReflexNode,
                          ChunkNumber,
                          true,
                          new AsyncCallback(LoadMetaAsyncCallback),
                          System.ComponentModel.AsyncOperationManager.CreateOperation(null));
            // Logged after the work has been queued, so it may appear after GetControls has
            // already logged its own message.
            Map.LogEvent("Loading Meta Controls...");
        }

        /// <summary>
        /// Runs on the worker thread once GetControls ends. It collects the result and hands it to
        /// the panel's UI thread.
        /// </summary>
        private void LoadMetaAsyncCallback(IAsyncResult ar)
        {
            // The delegate that started the call is recovered from the AsyncResult so that
            // EndInvoke is called on the same instance.
            LoadMeta Loader = ((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate as LoadMeta;
            // EndInvoke rethrows any exception that escaped GetControls, including one rethrown
            // after the user chooses to see it. Nothing above this thread-pool callback would
            // catch it, so it is shown here and the panel is left as it was.
            Control[] ChildControls;
            try
            {
                ChildControls = Loader.EndInvoke(ar);
            }
            catch (Exception X)
            {
                MessageBox.Show(X.ToString(), X.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // WinForms controls must be changed on the thread that created them. Invoke blocks the
            // worker until CtrlInvoke has run there.
            if (this.Control.InvokeRequired)
            {
                this.Control.Invoke(new InvokeControl(CtrlInvoke),
                                    new object[] { Control, ChildControls });
            }
            else
            {
                // Clearing first means the panel shows only the chunk just loaded, not a mix with
                // the previous chunk.
                Control.Controls.Clear();
                Control.Controls.AddRange(ChildControls);
            }

        }

        /// <summary>
        /// Runs on the panel's thread through Invoke and replaces all of the panel's children with
        /// the new set.
        /// </summary>
        private void CtrlInvoke(FlowLayoutPanel Ctrl,
                                Control[] ChildControls)
        {
            Ctrl.Controls.Clear();
            Ctrl.Controls.AddRange(ChildControls);
        }

        /// <summary>
        /// Returns one control per field element of the block's XML, in document order, with each
        /// value read from the given chunk. Elements marked not visible and elements with unknown
        /// names add nothing. A field that throws is reported and dropped, unless the user asks to
        /// see the exception; in that case it is rethrown and the whole call ends. ShowBits false
        /// hides bitmask bits the plugin did not name.
        /// </summary>
        public Control[] GetControls(ReflexiveNode ReflexNode, int ChunkNumber, bool ShowBits)
        {
            Map.LogEvent("Gathering Controls...");
            // These must be set before any reader runs, because ChunkStart computes every offset
            // from ReflexNode and its ActiveChunkNumber.
            this.ChunkNumber = ChunkNumber;
            this.ReflexNode = ReflexNode;
            this.ReflexNode.ActiveChunkNumber = ChunkNumber;
            List<Control> Controls = new List<Control>();
            // ChildNodes also yields struct elements, comments and text nodes; they reach the
            // default case and add no control.
            foreach (XmlNode node in ReflexNode.Node.ChildNodes)
            {
                try
                {
                    
                    // A missing visible attribute, or a node with no attributes, throws here, and
                    // the catch treats that field as visible. Only the exact text False hides a
                    // field, so values like false or 0 do not.
                    if (node.Attributes["visible"].Value == "False")
                        continue;
                    
                }
                catch
                {
                    //do nothing
                }
                try
                {
                    Controls.Value val;
                    Controls.Enum EnumCtrl;
                    Controls.StringID StringCtrl;
                    Controls.Tag TagCtrl;
                    Controls.Bitmask BitMask;
                    switch (node.Name)
                    {
                        case "byte":
                            // Each value field takes its position from the offset attribute,
                            // relative to the chunk start. A missing or non-numeric attribute
                            // throws and is handled by the catch at the end of the loop.
                            val = new Controls.Value(Int32.Parse(node.Attributes["offset"].Value));
                            val.Type.Text = "Byte - Int8";
                            val.NameLbl.Text = node.Attributes["name"].Value;
                            // The reader fills the value box and also records MapOffset and
                            // MemoryOffset on the control.
                            GetByteValue(val);
                            Controls.Add(val);
                            continue;
                        case "short":
                            val = new Controls.Value(Int32.Parse(node.Attributes["offset"].Value));
                            val.Type.Text = "Short - Int16";
                            val.NameLbl.Text = node.Attributes["name"].Value;
                            GetInt16Value(val);
                            Controls.Add(val);
                            continue;
                        case "int":
                            val = new Controls.Value(Int32.Parse(node.Attributes["offset"].Value));
                            val.Type.Text = "Integer - Int32";
                            val.NameLbl.Text = node.Attributes["name"].Value;
                            GetIntValue(val);
                            Controls.Add(val);
                            continue;
                        case "long":
                            val = new Controls.Value(Int32.Parse(node.Attributes["offset"].Value));
                            val.Type.Text = "Long - Int64";
                            val.NameLbl.Text = node.Attributes["name"].Value;
                            GetInt64Value(val);
                            Controls.Add(val);
                            continue;
                        case "uint16":
                            val = new Controls.Value(Int32.Parse(node.Attributes["offset"].Value));
                            val.Type.Text = "Unsigned Int16";
                            val.NameLbl.Text = node.Attributes["name"].Value;
                            GetUInt16Value(val);
                            Controls.Add(val);
                            continue;
                        case "uint":
                            val = new Controls.Value(Int32.Parse(node.Attributes["offset"].Value));
                            val.Type.Text = "Unsigned Int32";
                            val.NameLbl.Text = node.Attributes["name"].Value;
                            GetUIntValue(val);
                            Controls.Add(val);
                            continue;
                        case "uint64":
                            val = new Controls.Value(Int32.Parse(node.Attributes["offset"].Value));
                            val.Type.Text = "Unsigned Int64";
                            val.NameLbl.Text = node.Attributes["name"].Value;
                            GetUInt64Value(val);
                            Controls.Add(val);
                            continue;
                        case "float":
                            val = new Controls.Value(Int32.Parse(node.Attributes["offset"].Value));
                            val.Type.Text = "Float - Single";
                            val.NameLbl.Text = node.Attributes["name"].Value;
                            GetFloatValue(val);
                            Controls.Add(val);
                            continue;

                        case "enum8":
                            EnumCtrl = new Controls.Enum(Int32.Parse(node.Attributes["offset"].Value));
                            EnumCtrl.Type.Text = "Enumerator8";
                            EnumCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            // Each option becomes an item "value: name" in XML order. The stored
                            // number later selects by list position, not by matching the value
                            // attribute. For example, with options valued 0 and 2, a stored 2
                            // selects index 2, which does not exist.
                            foreach (XmlNode x in node.ChildNodes)
                            {
                                string EnumItem = string.Format("{0}: {1}", x.Attributes["value"].Value, x.Attributes["name"].Value);
                                EnumCtrl.comboBox1.Items.Add(EnumItem);
                            }
                            GetEnum8Value(EnumCtrl);
                            Controls.Add(EnumCtrl);
                            continue;
                        case "enum16":
                            EnumCtrl = new Controls.Enum(Int32.Parse(node.Attributes["offset"].Value));
                            EnumCtrl.Type.Text = "Enumerator16";
                            EnumCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            foreach (XmlNode x in node.ChildNodes)
                            {
                                string EnumItem = string.Format("{0}: {1}", x.Attributes["value"].Value, x.Attributes["name"].Value);
                                EnumCtrl.comboBox1.Items.Add(EnumItem);
                            }
                            GetEnum16Value(EnumCtrl);
                            Controls.Add(EnumCtrl);
                            continue;
                        case "enum32":
                            EnumCtrl = new Controls.Enum(Int32.Parse(node.Attributes["offset"].Value));
                            EnumCtrl.Type.Text = "Enumerator32";
                            EnumCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            foreach (XmlNode x in node.ChildNodes)
                            {
                                string EnumItem = string.Format("{0}: {1}", x.Attributes["value"].Value, x.Attributes["name"].Value);
                                EnumCtrl.comboBox1.Items.Add(EnumItem);
                            }
                            GetEnumValue(EnumCtrl);
                            Controls.Add(EnumCtrl);
                            continue;
                        case "enum64":
                            EnumCtrl = new Controls.Enum(Int32.Parse(node.Attributes["offset"].Value));
                            EnumCtrl.Type.Text = "Enumerator64";
                            EnumCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            foreach (XmlNode x in node.ChildNodes)
                            {
                                string EnumItem = string.Format("{0}: {1}", x.Attributes["value"].Value, x.Attributes["name"].Value);
                                EnumCtrl.comboBox1.Items.Add(EnumItem);
                            }
                            GetEnum64Value(EnumCtrl);
                            Controls.Add(EnumCtrl);
                            continue;

                        // String IDs are read as a two-byte index into the map's string table.
                        // Unlike string32 and string256, the lookup button is kept and the text
                        // box is left as the control sets it.
                        case "stringid":
                            StringCtrl = new Controls.StringID(Int32.Parse(node.Attributes["offset"].Value));
                            StringCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            StringCtrl.Type.Text = "String ID";
                            StringCtrl.StringSize = 24;
                            GetStringIDValue(StringCtrl);
                            // The readers use this class's Map, so setting the control's Map after
                            // the read does not change the value shown.
                            StringCtrl.Map = Map;
                            Controls.Add(StringCtrl);
                            continue;
                        case "string24":
                            StringCtrl = new Controls.StringID(Int32.Parse(node.Attributes["offset"].Value));
                            StringCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            StringCtrl.Type.Text = "String 24";
                            StringCtrl.StringSize = 24;
                            GetString24Value(StringCtrl);
                            StringCtrl.Map = Map;
                            Controls.Add(StringCtrl);
                            continue;
                        case "string32":
                            StringCtrl = new Controls.StringID(Int32.Parse(node.Attributes["offset"].Value));
                            StringCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            // Inline strings are typed in directly: the button is removed, the box
                            // is made editable, and its length is capped at the field's character
                            // count.
                            StringCtrl.Controls.Remove(StringCtrl.button1);
                            StringCtrl.textBox1.ReadOnly = false;
                            StringCtrl.textBox1.MaxLength = 32;
                            StringCtrl.StringSize = 32;
                            StringCtrl.Type.Text = "String32";
                            GetString32Value(StringCtrl);
                            StringCtrl.Map = Map;
                            Controls.Add(StringCtrl);
                            continue;
                        case "string128":
                            StringCtrl = new Controls.StringID(Int32.Parse(node.Attributes["offset"].Value));
                            StringCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            StringCtrl.StringSize = 128;
                            StringCtrl.Type.Text = "String128";
                            GetString128Value(StringCtrl);
                            StringCtrl.Map = Map;
                            Controls.Add(StringCtrl);
                            continue;
                        case "string256":
                            StringCtrl = new Controls.StringID(Int32.Parse(node.Attributes["offset"].Value));
                            StringCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            StringCtrl.Controls.Remove(StringCtrl.button1);
                            StringCtrl.textBox1.ReadOnly = false;
                            StringCtrl.textBox1.MaxLength = 256;
                            StringCtrl.StringSize = 256;
                            StringCtrl.Type.Text = "String256";
                            GetString256Value(StringCtrl);
                            StringCtrl.Map = Map;
                            Controls.Add(StringCtrl);
                            continue;

                        // A tag reference has three separately placed parts, each with its own
                        // offset attribute. A value of -1 marks a part as absent, and
                        // GetTagIDValue then skips reading it.
                        case "id":
                            TagCtrl = new Controls.Tag();
                            TagCtrl.TypeMetaOffset = Int32.Parse(node.Attributes["tagtypeoffset"].Value);
                            TagCtrl.IdentMetaOffset = Int32.Parse(node.Attributes["identoffset"].Value);
                            TagCtrl.VirtualMetaOffset = Int32.Parse(node.Attributes["virtoffset"].Value);
                            TagCtrl.NameLbl.Text = node.Attributes["name"].Value;
                            GetTagIDValue(TagCtrl);
                            TagCtrl.Map = Map;
                            Controls.Add(TagCtrl);
                            continue;


                        case "bitmask8":
                            #region bitmask8
                            BitMask = new Controls.Bitmask(Int32.Parse(node.Attributes["offset"].Value));
                            BitMask.BitmaskLbl.Text = "Bitmask 8";
                            // Creates one check item per bit with default text "bit n". Names from
                            // the plugin replace that text below, and unnamed items keep it, which
                            // is what the ShowBits filter looks for.
                            for (int i = 0; i != 8; i++)
                                BitMask.CheckList.Add(string.Format("bit {0}", i), i.ToString(), "8");
                            BitMask.NameLbl.Text = node.Attributes["name"].Value;
                            foreach (XmlNode bit in node.ChildNodes)
                            {
                                string BitName = bit.Attributes["name"].Value;
                                // A bit's value attribute is its position. 2 to that power is
                                // compared with each item's Tag text; for example, value 3 gives 8
                                // and renames the item whose Tag reads "8".
                                byte BitValue = (byte)Math.Pow(2, byte.Parse(bit.Attributes["value"].Value));
                                foreach (Control item in BitMask.CheckList.Items.Controls)
                                {
                                    if (item.Tag.ToString() == BitValue.ToString())
                                        item.Text = BitName;
                                }
                            }
                            GetBitmask8(BitMask);
                            // Hides each item whose text still contains "bit ", meaning it was not
                            // named; a plugin name that contains "bit " is hidden as well.
                            // Indexing 0 to 7 relies on the CheckList holding the eight items
                            // added above, in order.
                            if (!ShowBits)
                            {
                                for (int i = 0; i != 8; i++)
                                {
                                    if (BitMask.CheckList.Items.Controls[i].Text.Contains("bit "))
                                        BitMask.CheckList.Items.Controls[i].Visible = false;
                                }
                            }
                            Controls.Add(BitMask);
                            continue;
                            #endregion
                        case "bitmask16":
                            #region bitmask16
                            BitMask = new Controls.Bitmask(Int32.Parse(node.Attributes["offset"].Value));
                            BitMask.BitmaskLbl.Text = "Bitmask 16";
                            for (int i = 0; i != 16; i++)
                                BitMask.CheckList.Add(string.Format("bit {0}", i), i.ToString(), "16");
                            BitMask.NameLbl.Text = node.Attributes["name"].Value;
                            foreach (XmlNode bit in node.ChildNodes)
                            {
                                string BitName = bit.Attributes["name"].Value;
                                // Same matching for 16 bits; for example, value 10 gives 1024.
                                ushort BitValue = (ushort)Math.Pow(2, ushort.Parse(bit.Attributes["value"].Value));
                                foreach (Control item in BitMask.CheckList.Items.Controls)
                                {
                                    if (item.Tag.ToString() == BitValue.ToString())
                                        item.Text = BitName;
                                }
                            }
                            GetBitmask16(BitMask);
                            if (!ShowBits)
                            {
                                for (int i = 0; i != 16; i++)
                                {
                                    if (BitMask.CheckList.Items.Controls[i].Text.Contains("bit "))
                                        BitMask.CheckList.Items.Controls[i].Visible = false;
                                }
                            }
                            Controls.Add(BitMask);
                            continue;
                            #endregion
                        case "bitmask32":
                            #region bitmask32
                            BitMask = new Controls.Bitmask(Int32.Parse(node.Attributes["offset"].Value));
                            BitMask.BitmaskLbl.Text = "Bitmask 32";
                            for (int i = 0; i != 32; i++)
                                BitMask.CheckList.Add(string.Format("bit {0}", i), i.ToString(), "32");
                            BitMask.NameLbl.Text = node.Attributes["name"].Value;
                            foreach (XmlNode bit in node.ChildNodes)
                            {
                                string BitName = bit.Attributes["name"].Value;
                                // For 32 bits, value 31 gives 2147483648, which fits in uint.
                                uint BitValue = (uint)Math.Pow(2, uint.Parse(bit.Attributes["value"].Value));
                                foreach (Control item in BitMask.CheckList.Items.Controls)
                                {
                                    if (item.Tag.ToString() == BitValue.ToString())
                                        item.Text = BitName;
                                }
                            }
                            GetBitmask32(BitMask);
                            if (!ShowBits)
                            {
                                for (int i = 0; i != 32; i++)
                                {
                                    if (BitMask.CheckList.Items.Controls[i].Text.Contains("bit "))
                                        BitMask.CheckList.Items.Controls[i].Visible = false;
                                }
                            }
                            Controls.Add(BitMask);
                            continue;
                            #endregion
                        // Elements with other names, such as struct blocks that appear as tree
                        // nodes, produce no control.
                        default:
                            //we dont do anything
                            break;
                    }

                    
                }
                catch (Exception X)
                {
                    // The prompt is shown from the worker thread. Answering No drops only this
                    // field and moves on to the next element, so the panel still shows the rest;
                    // Yes abandons the whole chunk.
                    DialogResult Ask = MessageBox.Show("An error occured while loading the Plugin. Would you like to see the exception?",
                                 node.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    if (Ask == DialogResult.Yes)
                        throw X;
                }

            }
            // The array keeps plugin order, which is the order the flow panel lays the controls
            // out.
            return Controls.ToArray();
        }

        //********************************
        //Value Updating
        #region DataReading Terminal Types

        /// <summary>
        /// Where the active chunk starts in the file: the block's pointer plus its size times the
        /// chunk number. Each field is read at this plus its offset.
        /// </summary>
        private int ChunkStart
        {
            // Size is parsed from its string on every call. For example, Pointer 0x4000, Size "64"
            // and chunk 2 give 0x4000 + 128 = 0x4080. The sum is an int, so a Pointer above
            // int.MaxValue becomes negative.
            get { return (int)ReflexNode.Pointer + (int.Parse(ReflexNode.Size) * ReflexNode.ActiveChunkNumber); }
        }

        #region Value Types
        /// <summary>
        /// Every value reader follows the same steps: open the map stream, work out the file and
        /// memory offsets, seek, read one value of its width, show it as text, and close. Each
        /// depends on the ReflexNode that GetControls set.
        /// </summary>
        private void GetByteValue(Controls.Value val)
        {
            Map.IO.OpenIO();
            byte data = 0;
            // The field's file position is the active chunk's start plus its meta offset.
            // MemoryOffset is that position plus SecondaryMagic. For example, chunk 0 at 0x4000,
            // offset 0x10 and magic 0x1000 give 0x4010 and 0x5010.
            val.MapOffset = ChunkStart + val.MetaOffset;
            val.MemoryOffset = (uint)(val.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = val.MapOffset;
            data = Map.IO.In.ReadByte();
            val.ValueBox.Text = data.ToString();
            Map.IO.CloseIO();
        }

        /// <summary>
        /// ToString uses the current culture, so the decimal separator shown follows the user's
        /// settings.
        /// </summary>
        private void GetFloatValue(Controls.Value val)
        {
            Map.IO.OpenIO();
            float data = 0;
            val.MapOffset = ChunkStart + val.MetaOffset;
            val.MemoryOffset = (uint)(val.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = val.MapOffset;
            data = Map.IO.In.ReadSingle();
            val.ValueBox.Text = data.ToString();
            Map.IO.CloseIO();
        }

        private void GetIntValue(Controls.Value val)
        {
            Map.IO.OpenIO();
            int data = 0;
            val.MapOffset = ChunkStart + val.MetaOffset;
            val.MemoryOffset = (uint)(val.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = val.MapOffset;
            data = Map.IO.In.ReadInt32();
            val.ValueBox.Text = data.ToString();
            Map.IO.CloseIO();
        }

        private void GetInt16Value(Controls.Value val)
        {
            Map.IO.OpenIO();
            Int16 data = 0;
            val.MapOffset = ChunkStart + val.MetaOffset;
            val.MemoryOffset = (uint)(val.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = val.MapOffset;
            data = Map.IO.In.ReadInt16();
            val.ValueBox.Text = data.ToString();
            Map.IO.CloseIO();
        }

        /// <summary>
        /// Reads eight bytes; the box shows the full 64-bit signed number in decimal.
        /// </summary>
        private void GetInt64Value(Controls.Value val)
        {
            Map.IO.OpenIO();
            Int64 data = 0;
            val.MapOffset = ChunkStart + val.MetaOffset;
            val.MemoryOffset = (uint)(val.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = val.MapOffset;
            data = Map.IO.In.ReadInt64();
            val.ValueBox.Text = data.ToString();
            Map.IO.CloseIO();
        }

        private void GetUIntValue(Controls.Value val)
        {
            Map.IO.OpenIO();
            UInt32 data = 0;
            val.MapOffset = ChunkStart + val.MetaOffset;
            val.MemoryOffset = (uint)(val.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = val.MapOffset;
            data = Map.IO.In.ReadUInt32();
            val.ValueBox.Text = data.ToString();
            Map.IO.CloseIO();
        }

        private void GetUInt16Value(Controls.Value val)
        {
            Map.IO.OpenIO();
            UInt16 data = 0;
            val.MapOffset = ChunkStart + val.MetaOffset;
            val.MemoryOffset = (uint)(val.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = val.MapOffset;
            data = Map.IO.In.ReadUInt16();
            val.ValueBox.Text = data.ToString();
            Map.IO.CloseIO();
        }

        /// <summary>
        /// Reads eight bytes as unsigned, so values above long.MaxValue show as large positive
        /// numbers, not negative ones.
        /// </summary>
        private void GetUInt64Value(Controls.Value val)
        {
            Map.IO.OpenIO();
            UInt64 data = 0;
            val.MapOffset = ChunkStart + val.MetaOffset;
            val.MemoryOffset = (uint)(val.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = val.MapOffset;
            data = Map.IO.In.ReadUInt64();
            val.ValueBox.Text = data.ToString();
            Map.IO.CloseIO();
        }
        #endregion

        #region Bitmasks
        /// <summary>
        /// Reads one signed byte at the chunk start plus the field offset and passes it to
        /// Bit8Helper to set the check items. The method is public, but like the other readers it
        /// depends on the ReflexNode set by GetControls.
        /// </summary>
        public void GetBitmask8(Controls.Bitmask BitMask)
        {
            #region 8bit
            Map.IO.OpenIO();
            sbyte data = 0;
            BitMask.MapOffset = ChunkStart + BitMask.MetaOffset;
            BitMask.MemoryOffset = (uint)(BitMask.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = BitMask.MapOffset;
            // A signed read means a stored byte above 127, such as 0x80, reaches the helper as a
            // negative number.
            data = Map.IO.In.ReadSByte();

            MetaEditor.Classes.Bit8Helper.ReadBitmask(BitMask.CheckList, data);

            Map.IO.CloseIO();
            #endregion
        }

        /// <summary>
        /// Same as GetBitmask8, but reads a two-byte value and passes it to Bit16Helper as a signed
        /// short.
        /// </summary>
        public void GetBitmask16(Controls.Bitmask BitMask)
        {
            #region 16bit
            Map.IO.OpenIO();
            Int16 data = 0;
            BitMask.MapOffset = ChunkStart + BitMask.MetaOffset;
            BitMask.MemoryOffset = (uint)(BitMask.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = BitMask.MapOffset;
            data = Map.IO.In.ReadInt16();

            MetaEditor.Classes.Bit16Helper.ReadBitmask(BitMask.CheckList, data);
            Map.IO.CloseIO();
            #endregion
        }

        /// <summary>
        /// Reads four bytes as a signed int for Bit32Helper, so a stored value with bit 31 set
        /// arrives negative.
        /// </summary>
        public void GetBitmask32(Controls.Bitmask BitMask)
        {
            #region 32bit
            Map.IO.OpenIO();
            Int32 data = 0;
            BitMask.MapOffset = ChunkStart + BitMask.MetaOffset;
            BitMask.MemoryOffset = (uint)(BitMask.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = BitMask.MapOffset;
            data = Map.IO.In.ReadInt32();

            MetaEditor.Classes.Bit32Helper.ReadBitmask(BitMask.CheckList, data);
            Map.IO.CloseIO();
            #endregion
        }
        #endregion

        #region Enums
        /// <summary>
        /// Uses the four-byte number directly as the combo box index. A value past the last item
        /// throws ArgumentOutOfRangeException and the message text is shown instead. -1 clears the
        /// selection without a message, because ComboBox accepts it.
        /// </summary>
        private void GetEnumValue(Controls.Enum Enum)
        {
            Map.IO.OpenIO();
            Int32 data = 0;
            Enum.MapOffset = ChunkStart + Enum.MetaOffset;
            Enum.MemoryOffset = (uint)(Enum.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = Enum.MapOffset;
            data = Map.IO.In.ReadInt32();
            try
            {
                Enum.comboBox1.SelectedIndex = data;
            }
            catch (ArgumentOutOfRangeException)
            {
                Enum.comboBox1.Text = "Value too large or too small to be the indexer.";
            }
            Map.IO.CloseIO();
        }

        /// <summary>
        /// A byte can't be negative, so each value from 0 to 255 either selects an item or shows
        /// the message.
        /// </summary>
        private void GetEnum8Value(Controls.Enum Enum)
        {
            Map.IO.OpenIO();
            Byte data = 0;
            Enum.MapOffset = ChunkStart + Enum.MetaOffset;
            Enum.MemoryOffset = (uint)(Enum.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = Enum.MapOffset;
            data = Map.IO.In.ReadByte();
            try
            {
                Enum.comboBox1.SelectedIndex = (int)data;
            }
            catch (ArgumentOutOfRangeException)
            {
                Enum.comboBox1.Text = "Value too large or too small to be the indexer.";
            }
            Map.IO.CloseIO();
        }

        /// <summary>
        /// The read is signed, so a stored 0xFFFF reads as -1 and clears the selection, and other
        /// values above 32767 show the message.
        /// </summary>
        private void GetEnum16Value(Controls.Enum Enum)
        {
            Map.IO.OpenIO();
            Int16 data = 0;
            Enum.MapOffset = ChunkStart + Enum.MetaOffset;
            Enum.MemoryOffset = (uint)(Enum.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = Enum.MapOffset;
            data = Map.IO.In.ReadInt16();
            try
            {
                Enum.comboBox1.SelectedIndex = data;
            }
            catch (ArgumentOutOfRangeException)
            {
                Enum.comboBox1.Text = "Value too large or too small to be the indexer.";
            }
            Map.IO.CloseIO();
        }

        private void GetEnum64Value(Controls.Enum Enum)
        {
            Map.IO.OpenIO();
            Int64 data = 0;
            Enum.MapOffset = ChunkStart + Enum.MetaOffset;
            Enum.MemoryOffset = (uint)(Enum.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = Enum.MapOffset;
            data = Map.IO.In.ReadInt64();
            try
            {
                // (int) keeps only the low 32 bits in the default unchecked context; for example,
                // 0x100000002 selects index 2.
                Enum.comboBox1.SelectedIndex = (int)data;
            }
            catch (ArgumentOutOfRangeException)
            {
                Enum.comboBox1.Text = "Value too large or too small to be the indexer.";
            }
            Map.IO.CloseIO();
        }
        #endregion

        #region Strings
        /// <summary>
        /// Reads a two-byte index into Map.StringTable. Index 0 is shown as an empty string without
        /// a table lookup, and SelectedStringIndex keeps the index for the control.
        /// </summary>
        private void GetStringIDValue(Controls.StringID String)
        {
            Map.IO.OpenIO();
            ushort data = 0;
            String.MapOffset = ChunkStart + String.MetaOffset;
            String.MemoryOffset = (uint)(String.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = String.MapOffset;
            data = Map.IO.In.ReadUInt16();
            if (data == 0)
            {
                String.SelectedStringIndex = 0;
                String.textBox1.Text = "[Empty String]";
            }
            else
            {
                String.SelectedStringIndex = data;
                String.textBox1.Text = Map.StringTable[data];
            }
            Map.IO.CloseIO();
        }

        private void GetString24Value(Controls.StringID String)
        {
            Map.IO.OpenIO();
            string data = "Failed To Load";
            String.MapOffset = ChunkStart + String.MetaOffset;
            String.MemoryOffset = (uint)(String.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = String.MapOffset;
            // ReadChars counts characters, not bytes, so how far the stream moves depends on the
            // reader's encoding. The result is then trimmed at both ends.
            data = new string(Map.IO.In.ReadChars(24));
            data = data.Trim(MiscMethods.CharSplitTrim('\0'));
            String.textBox1.Text = data;
            Map.IO.CloseIO();
        }

        private void GetString32Value(Controls.StringID String)
        {
            Map.IO.OpenIO();
            string data = "Failed To Load";
            // If computing the offsets or reading throws, the text stays "Failed To Load" and is
            // shown after the same trim.
            try
            {
                String.MapOffset = ChunkStart + String.MetaOffset;
                String.MemoryOffset = (uint)(String.MapOffset + Map.IndexTableHeader.SecondaryMagic);
                Map.IO.MapStream.Position = String.MapOffset;
                data = new string(Map.IO.In.ReadChars(32));
            }
            catch { }
            data = data.Trim(MiscMethods.CharSplitTrim('\0'));
            String.textBox1.Text = data;
            Map.IO.CloseIO();
        }

        /// <summary>
        /// Reads a signed two-byte index into Map.String128Table, where 0 means empty. A stored
        /// value above 32767 reads as negative.
        /// </summary>
        private void GetString128Value(Controls.StringID String)
        {
            Map.IO.OpenIO();
            int data = 0;
            String.MapOffset = ChunkStart + String.MetaOffset;
            String.MemoryOffset = (uint)(String.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = String.MapOffset;

            data = Map.IO.In.ReadInt16();
            if (data == 0)
            {
                String.SelectedStringIndex = 0;
                String.textBox1.Text = "[Empty String]";
            }
            else
            {
                String.SelectedStringIndex = (ushort)data;
                String.textBox1.Text = Map.String128Table[data];
            }
            Map.IO.CloseIO();
        }

        private void GetString256Value(Controls.StringID String)
        {
            Map.IO.OpenIO();
            string data = "Failed To Load";
            String.MapOffset = ChunkStart + String.MetaOffset;
            String.MemoryOffset = (uint)(String.MapOffset + Map.IndexTableHeader.SecondaryMagic);
            Map.IO.MapStream.Position = String.MapOffset;
            data = new string(Map.IO.In.ReadChars(256));
            data = data.Trim(MiscMethods.CharSplitTrim('\0'));
            // After trimming, a field that was all padding shows [Empty String] instead of a blank
            // box.
            if (data == "" || data == null)
                String.textBox1.Text = "[Empty String]";
            else
                String.textBox1.Text = data;
            Map.IO.CloseIO();
        }
        #endregion

        #region Tag IDs
        /// <summary>
        /// Works out the file and memory offsets for the type, ident and virtual parts, reads the
        /// ident, and fills the control from the matching index entry. The type and virtual parts
        /// are read only to move the stream; their values are discarded.
        /// </summary>
        public void GetTagIDValue(Controls.Tag Tag)
        {
            Map.IO.OpenIO();
            Int32 data = 0;
            // For the root, offsets are measured from the selected tag's meta offset plus the
            // active chunk stride. Nested reflexives use the start of their active chunk.
            if (ReflexNode.Text == "Main")
            {
                // ReadPlugin gives Main the selected tag's MetaOffset as its Pointer, so for that
                // root these sums match the ChunkStart path below.
                Tag.TypeMapOffset = SelectedTag.MetaOffset + Tag.TypeMetaOffset
                    + (int.Parse(ReflexNode.Size) * ReflexNode.ActiveChunkNumber);
                Tag.TypeMemoryOffset = (uint)(Tag.TypeMapOffset + Map.IndexTableHeader.SecondaryMagic);
                Tag.IdentMapOffset = SelectedTag.MetaOffset + Tag.IdentMetaOffset
                    + (int.Parse(ReflexNode.Size) * ReflexNode.ActiveChunkNumber);
                Tag.IdentMemoryOffset = (uint)(Tag.IdentMapOffset + Map.IndexTableHeader.SecondaryMagic);
                Tag.VirtualMapOffset = SelectedTag.MetaOffset + Tag.VirtualMetaOffset
                    + (int.Parse(ReflexNode.Size) * ReflexNode.ActiveChunkNumber);
                Tag.VirtualMemoryOffset = (uint)(Tag.VirtualMapOffset + Map.IndexTableHeader.SecondaryMagic);

                // For a part marked -1, offsets are still computed but nothing is read from them.
                if (Tag.TypeMetaOffset != -1)
                {
                    Map.IO.MapStream.Position = Tag.TypeMapOffset;
                    Map.IO.In.ReadChars(4);
                }
                if (Tag.IdentMetaOffset != -1)
                {
                    Map.IO.MapStream.Position = Tag.IdentMapOffset;
                    // If the ident part is absent, data stays 0 and is looked up as ident 0.
                    data = Map.IO.In.ReadInt32();
                }
                if (Tag.VirtualMetaOffset != -1)
                {
                    Map.IO.MapStream.Position = Tag.VirtualMapOffset;
                    Map.IO.In.ReadInt32();
                }
            }
            else
            {
                int Pointer = ChunkStart;
                Tag.TypeMapOffset = Pointer + Tag.TypeMetaOffset;
                Tag.TypeMemoryOffset = (uint)(Tag.TypeMapOffset + Map.IndexTableHeader.SecondaryMagic);
                Tag.IdentMapOffset = Pointer + Tag.IdentMetaOffset;
                Tag.IdentMemoryOffset = (uint)(Tag.IdentMapOffset + Map.IndexTableHeader.SecondaryMagic);
                Tag.VirtualMapOffset = Pointer + Tag.VirtualMetaOffset;
                Tag.VirtualMemoryOffset = (uint)(Tag.VirtualMapOffset + Map.IndexTableHeader.SecondaryMagic);

                if (Tag.TypeMetaOffset != -1)
                {
                    Map.IO.MapStream.Position = Tag.TypeMapOffset;
                    Map.IO.In.ReadBytes(4);
                }
                if (Tag.IdentMetaOffset != -1)
                {
                    Map.IO.MapStream.Position = Tag.IdentMapOffset;
                    data = Map.IO.In.ReadInt32();
                }
                if (Tag.VirtualMetaOffset != -1)
                {
                    Map.IO.MapStream.Position = Tag.VirtualMapOffset;
                    Map.IO.In.ReadInt32();
                }
            }
            // An ident of -1 marks an empty reference: no lookup is made, and the type is set to
            // four 0xFF bytes.
            if (data == -1)
            {
                Tag.textBox1.Text = "Nulled Out";
                Tag.Ident = -1;
                Tag.VirtualOffset = 0;
                Tag.TagType = new byte[] { 255, 255, 255, 255 };
            }
            else
            {
                // GetEntryFromIdent resolves the ident read from the file to an index entry, and
                // the control's Ident is taken from that entry.
                Halo_2_Beta_Map.Map.IndexEntry Entry = Map.GetEntryFromIdent(data);
                string Tagref = string.Format("{0} - {1}",
                                                            Entry.Extension,
                                                            Entry.FileName);
                Tag.textBox1.Text = Tagref;
                Tag.Ident = Entry.Identifier;
                ASCIIEncoding TypeEncoding = new ASCIIEncoding();

                // TagType holds the extension's ASCII bytes in reverse order; for example, "bitm"
                // becomes the bytes of "mtib".
                char[] Ext = Entry.Extension.ToCharArray();
                Array.Reverse(Ext);
                Tag.TagType = TypeEncoding.GetBytes(Ext);
            }

            Map.IO.CloseIO();
        }

        #endregion

        #endregion

        #region Reader
        /// <summary>
        /// Loads the plugin XML and returns the root of the block tree for the selected tag;
        /// GetControls is later called with one of its nodes.
        /// </summary>
        public ReflexiveNode ReadPlugin()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(PluginPath);
            ReflexiveNode Parent = new ReflexiveNode();
            // The document's root element is the plugin root; an XML declaration may come before it.
            Parent.Node = doc.DocumentElement;
            Parent.Text = "Main";
            // The root's Pointer is the tag's meta offset, so the headers of its top-level structs
            // are read at that offset plus each struct's offset.
            Parent.Pointer = (uint)SelectedTag.MetaOffset;
            // GetChildReflexives attaches the blocks it finds to Parent.Nodes itself as it reads
            // them.
            Parent.Nodes.AddRange(GetChildReflexives(Parent.Node, Parent));

            return Parent;
        }

        /// <summary>
        /// Visits the struct elements directly under Node and reads each block's header from the
        /// map. Blocks with at least one chunk are added under ParentNode, and the method recurses
        /// into their own structs.
        /// </summary>
        private ReflexiveNode[] GetChildReflexives(XmlNode Node, ReflexiveNode ParentNode)
        {
            List<ReflexiveNode> ReflexNodeCollection = new List<ReflexiveNode>();
            foreach (XmlNode node in Node.ChildNodes)
            {
                Map.IO.OpenIO();
                // Only struct elements define nested blocks; fields and other nodes are passed
                // over.
                if (node.Name != "struct")
                    continue;
                
                    {
                        ReflexiveNode ChildReflex = new ReflexiveNode();
                        ChildReflex.Text = node.Attributes["name"].Value;
                        ChildReflex.Offset = Int32.Parse(node.Attributes["offset"].Value);
                        // Parents lists the ancestors from the first level below Main down to the
                        // direct parent; Main itself is never included.
                        if (ParentNode.Text != "Main")
                        {
                            ChildReflex.Parents.AddRange(ParentNode.Parents);
                            ChildReflex.Parents.Add(ParentNode);
                        }
                        ChildReflex.Size = node.Attributes["size"].Value;
                        ChildReflex.Node = node;
                        // The header sits at the parent block's Pointer plus the struct's offset:
                        // a four-byte chunk count followed by a four-byte pointer.
                        // ParentNode.Pointer is the start of chunk 0, so nested headers come from
                        // the parent's first chunk.
                        Map.IO.In.BaseStream.Position = ParentNode.Pointer + ChildReflex.Offset;
                        ChildReflex.ChunkCount = Map.IO.In.ReadUInt32();
                        ChildReflex.RawPointer = Map.IO.In.ReadInt32();
                        // The stored pointer is a memory address, and subtracting SecondaryMagic
                        // turns it into a file offset; for example, 0x7200 with magic 0x2000 gives
                        // 0x5200.
                        ChildReflex.Pointer = (uint)(ChildReflex.RawPointer - Map.IndexTableHeader.SecondaryMagic);
                        // A block with no chunks is left out of the tree, along with any structs
                        // nested in it.
                        if (ChildReflex.ChunkCount > 0)
                        {
                            // A struct with no child elements has nothing to recurse into, so the
                            // recursive call is skipped.
                            if (node.ChildNodes.Count > 0)
                                ChildReflex.Nodes.AddRange(GetChildReflexives(node, ChildReflex));
                            ParentNode.Nodes.Add(ChildReflex);
                            Map.IO.CloseIO();
                            continue;
                        }
                    }
            }
            return ReflexNodeCollection.ToArray();
        }

        #endregion
    }
}
