using System.Windows.Forms;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Shows one enumerated field: its name, its type and its items, with the stored one selected.
    /// </summary>
    public class Enum : UserControl
    {
        public Label Type = new Label();
        public Label NameLbl = new Label();
        public ComboBox comboBox1 = new ComboBox();

        public int MetaOffset;
        public int MapOffset;
        public uint MemoryOffset;

        public Enum(int MetaOffset)
        {
            this.MetaOffset = MetaOffset;
            comboBox1.Width = 200;
            FieldLayout.Lay(this, NameLbl, Type, comboBox1);
        }
    }
}
