using System.Windows.Forms;

namespace MetaEditor.Controls
{
    /// <summary>
    /// Shows one bitmask field: a check box a bit, checked where the stored value has the bit set.
    /// </summary>
    public class Bitmask : UserControl
    {
        public Label BitmaskLbl = new Label();
        public Label NameLbl = new Label();
        public CustomCheckListControl CheckList = new CustomCheckListControl();

        public int MetaOffset;
        public int MapOffset;
        public uint MemoryOffset;

        public Bitmask(int MetaOffset)
        {
            this.MetaOffset = MetaOffset;
            FieldLayout.Lay(this, NameLbl, BitmaskLbl, CheckList);
        }
    }
}
