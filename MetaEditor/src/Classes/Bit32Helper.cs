/*
 * Converts between a bitmask number and either a 32-entry bool array or the checkboxes of a
 * CustomCheckListControl. Both readers treat -1 as all set and 0 as all clear. Any other value is
 * split greedily, taking the highest weight first. GetValueFromBitmaskControl reverses ReadBitmask
 * by summing the Tag weights of the checked boxes.
 */
using System;
using System.Windows.Forms;
using MetaEditor.Controls;

namespace MetaEditor.Classes
{
    public class Bit32Helper
    {
        public static bool[] ReadBitmaskAsBoolArray(short BitmaskValue)
        {
            bool[] Bits = new bool[32];
            // -1 sets all 32 entries, including the upper 16 that the general path never touches.
            if (BitmaskValue == -1)
            {
                for (int i = 0; i < 32; i++)
                {
                    Bits[i] = true;
                }
                return Bits;
            }
            else if (BitmaskValue == 0)
            {
                for (int i = 0; i < 32; i++)
                {
                    Bits[i] = false;
                }
                return Bits;
            }
            else
            {
                // Negative values other than -1 are reinterpreted as unsigned. Only indices 0 to
                // 15 are decided here; 16 to 31 stay false.
                ushort value = (ushort)BitmaskValue;

                for (int i = 15; i >= 0; i--)
                {
                    // For value 5: at i=2, 4-5=-1, so bit 2 is set and 1 remains; at i=0, 1-1=0,
                    // so bit 0 is set.
                    int Check = (ushort)Math.Pow(2, i) - value;
                    if (Check <= 0)
                    {
                        Bits[i] = true;
                        value -= (ushort)Math.Pow(2, i);
                    }
                    else
                    {
                        Bits[i] = false;
                    }
                }
            }
            return Bits;
        }

        public static void ReadBitmask(CustomCheckListControl BitmaskList, int BitmaskValue)
        {
            if (BitmaskValue == -1)
            {
                for (int i = BitmaskList.Items.Controls.Count - 1; i >= 0; i--)
                {
                    ((CheckBox)BitmaskList.Items.Controls[i]).Checked = true;
                }
                return;
            }
            else if (BitmaskValue == 0)
            {
                for (int i = BitmaskList.Items.Controls.Count - 1; i >= 0; i--)
                {
                    ((CheckBox)BitmaskList.Items.Controls[i]).Checked = false;
                }
                return;
            }
            else
            {
                uint value = (uint)BitmaskValue;

                // Pads the list with new entries until it holds 16 controls, so decoding has at
                // least 16 boxes.
                for (int i = BitmaskList.Items.Controls.Count; i < 16; i++)
                {
                    BitmaskList.Add(string.Format("bit {0}", i.ToString()), i.ToString(), "16");
                }

                for (int i = BitmaskList.Items.Controls.Count - 1; i >= 0; i--)
                {
                    // Each Tag is parsed as that box's weight, and boxes are checked from last to
                    // first, so Tags must grow with index. With Tags 1, 2, 4 and value 6: 4 is
                    // checked leaving 2, 2 is checked leaving 0, and 1 stays unchecked.
                    int Check = (int)(uint.Parse(BitmaskList.Items.Controls[i].Tag.ToString()) - value);
                    if (Check <= 0)
                    {
                        ((CheckBox)BitmaskList.Items.Controls[i]).Checked = true;
                        value -= uint.Parse(BitmaskList.Items.Controls[i].Tag.ToString());
                    }
                    else
                    {
                        ((CheckBox)BitmaskList.Items.Controls[i]).Checked = false;
                    }
                }
            }
        }

        public static uint GetValueFromBitmaskControl(CustomCheckListControl BitmaskList)
        {
            // Every Tag must parse as a uint. With Tags 1 and 4 checked, the result is 5.
            uint value = 0;

            foreach (Control item in BitmaskList.Items.Controls)
            {
                if (((CheckBox)item).Checked)
                    value += uint.Parse(item.Tag.ToString());
            }

            return value;
        }
    }
}
