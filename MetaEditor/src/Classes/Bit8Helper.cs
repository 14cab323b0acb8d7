using System.Windows.Forms;
using MetaEditor.Controls;

namespace MetaEditor.Classes
{
    public class Bit8Helper
    {
        /// <summary>
        /// Sets the boxes from an 8-bit value as Bit32Helper.ReadBitmask does for 32 bits.
        /// </summary>
        public static void ReadBitmask(CustomCheckListControl BitmaskList, sbyte BitmaskValue)
        {
            ReadBits(BitmaskList, (byte)BitmaskValue, 8);
        }

        /// <summary>
        /// Pads the list to Width boxes and checks each box whose bit the value has, so -1 checks
        /// them all and 0 clears them.
        /// </summary>
        internal static void ReadBits(CustomCheckListControl BitmaskList, ulong Value, int Width)
        {
            for (int i = BitmaskList.Items.Controls.Count; i < Width; i++)
                BitmaskList.Add(string.Format("bit {0}", i), i.ToString(), Width.ToString());

            foreach (Control item in BitmaskList.Items.Controls)
                ((CheckBox)item).Checked = (Value & ulong.Parse(item.Tag.ToString())) != 0;
        }
    }
}
