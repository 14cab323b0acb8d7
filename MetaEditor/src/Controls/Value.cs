using System.Windows.Forms;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Shows one number field of a tag: its name, its type and its value as text.
    /// </summary>
    public class Value : UserControl
    {
        public Label Type = new Label();
        public Label NameLbl = new Label();
        public TextBox ValueBox = new TextBox();

        /// <summary>The field's offset within its block's chunk.</summary>
        public int MetaOffset;
        public int MapOffset;
        public uint MemoryOffset;

        public Value(int MetaOffset)
        {
            this.MetaOffset = MetaOffset;
            ValueBox.Width = 200;
            FieldLayout.Lay(this, NameLbl, Type, ValueBox);
        }
    }
}
