using System.Windows.Forms;
using MetaEditor.Controls;

namespace MetaEditor.Classes
{
    public class Bit8Helper
    {
        /// <summary>
        /// Sets the boxes from an 8-bit value as Bit32Helper.ReadBitmask does for 32 bits: the
        /// list is padded to 8 boxes and each box is checked when
        /// the value has its bit, so -1 checks them all and 0 clears them.
        /// </summary>
        public static void ReadBitmask(CustomCheckListControl BitmaskList, sbyte BitmaskValue)
        {
            for (int i = BitmaskList.Items.Controls.Count; i < 8; i++)
                BitmaskList.Add(string.Format("bit {0}", i), i.ToString(), "8");

            byte value = (byte)BitmaskValue;
            foreach (Control item in BitmaskList.Items.Controls)
                ((CheckBox)item).Checked = (value & ulong.Parse(item.Tag.ToString())) != 0;
        }
    }
}
