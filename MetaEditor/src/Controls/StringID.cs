using System.Windows.Forms;
using Halo_2_Beta_Map;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Shows one string field, either an index into the map's string tables or inline text.
    /// </summary>
    public class StringID : UserControl
    {
        public Label Type = new Label();
        public Label NameLbl = new Label();
        public TextBox textBox1 = new TextBox();
        /// <summary>
        /// Inline string fields remove it. Nothing picks a string yet, so it stays disabled.
        /// </summary>
        public Button button1 = new Button();

        /// <summary>The field's width in the map, in bytes.</summary>
        public int StringSize;
        public int SelectedStringIndex;
        public Halo2BMap Map;

        public int MetaOffset;
        public int MapOffset;
        public uint MemoryOffset;

        public StringID(int MetaOffset)
        {
            this.MetaOffset = MetaOffset;
            textBox1.ReadOnly = true;
            textBox1.Width = 200;
            button1.Text = "...";
            button1.Enabled = false;
            button1.SetBounds(495, 1, 28, 22);
            FieldLayout.Lay(this, NameLbl, Type, textBox1);
            Controls.Add(button1);
            Width = button1.Right + 3;
        }
    }
}
