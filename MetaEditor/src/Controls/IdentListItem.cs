using System.Windows.Forms;
using Halo_2_Beta_Map;

namespace MetaEditor.Controls
{
    /// <summary>
    /// List entry for a tag reference, holding both the ident values and the map offsets they were
    /// read from.
    /// </summary>
    public class IdentListItem : ListViewItem
    {
        /// <summary>
        /// Map offsets record where each value sits, so edits can be written back in place.
        /// </summary>
        public int PrimaryIdentMapOffset { get; set; }

        public int SecondaryIdentMapOffset { get; set; }

        public int TagTypeMapOffset { get; set; }

        /// <summary>
        /// Tag to reference
        /// </summary>
        public Halo_2_Beta_Map.Map.IndexEntry ReferenceTag { get; set; }

        
        public int PrimaryIdent { get; set; }

        public int SecondaryIdent { get; set; }
        
        public byte[] TagType { get; set; } //Name of the tag type as it appears on the header.
    }
}
