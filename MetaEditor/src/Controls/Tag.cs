using System.Windows.Forms;
using Halo_2_Beta_Map;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Shows one tag reference: the class and name of the tag it points at. Each of its three
    /// parts has its own offset, and -1 marks a part that is not there.
    /// </summary>
    public class Tag : UserControl
    {
        public Label NameLbl = new Label();
        public TextBox textBox1 = new TextBox();
        public Halo2BMap Map;

        public int TypeMetaOffset;
        public int IdentMetaOffset;
        public int VirtualMetaOffset;
        public int TypeMapOffset;
        public int IdentMapOffset;
        public int VirtualMapOffset;
        public uint TypeMemoryOffset;
        public uint IdentMemoryOffset;
        public uint VirtualMemoryOffset;

        public int Ident;
        public int VirtualOffset;
        /// <summary>The referenced tag's class as the map stores it.</summary>
        public byte[] TagType;

        public Tag()
        {
            textBox1.ReadOnly = true;
            textBox1.Width = 200;
            FieldLayout.Lay(this, NameLbl, new Label { Text = "Tag Reference" }, textBox1);
        }
    }
}
