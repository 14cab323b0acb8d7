/*
 * Pairs a loaded map with the index entry currently selected in it.
 */
using Halo_2_Beta_Map;

namespace Nova_Applet.Classes
{
    public struct TagStructure
    {
        public Halo2BMap Map;
        public Halo_2_Beta_Map.Map.IndexEntry SelectedFile;
    }
}
