using System.Windows.Forms;
using MetaEditor.Controls;

namespace MetaEditor.Classes
{
    public class Bit16Helper
    {
        /// <summary>
        /// Sets the boxes from a 16-bit value as Bit32Helper.ReadBitmask does for 32 bits: the
        /// list is padded to 16 boxes and each box is checked when
        /// the value has its bit, so -1 checks them all and 0 clears them.
        /// </summary>
        public static void ReadBitmask(CustomCheckListControl BitmaskList, short BitmaskValue)
        {
            for (int i = BitmaskList.Items.Controls.Count; i < 16; i++)
                BitmaskList.Add(string.Format("bit {0}", i), i.ToString(), "16");

            ushort value = (ushort)BitmaskValue;
            foreach (Control item in BitmaskList.Items.Controls)
                ((CheckBox)item).Checked = (value & ulong.Parse(item.Tag.ToString())) != 0;
        }
    }
}
