using MetaEditor.Controls;

namespace MetaEditor.Classes
{
    public class Bit16Helper
    {
        /// <summary>
        /// Sets the boxes from a 16-bit value as Bit32Helper.ReadBitmask does for 32 bits.
        /// </summary>
        public static void ReadBitmask(CustomCheckListControl BitmaskList, short BitmaskValue)
        {
            Bit8Helper.ReadBits(BitmaskList, (ushort)BitmaskValue, 16);
        }
    }
}
