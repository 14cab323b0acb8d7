/*
 * Loads a model's raw header and first mesh record from the map through the IO object, opening it
 * before reading and closing it after. The 32-bit pointer at reflexive start plus 0x40 is passed
 * by ref to RawLocator, which reports where the data lives and may rewrite the offset.
 */
using Nova.Raw_Data;
using Halo_2_Beta_Map.Map;

namespace Nova.Raw_Data {
    public class Model {
        #region Properties
        public RawHeaderData HeaderData { get; protected set; }
        public MeshInformationData MeshData { get; protected set; }
        public Halo_2_Beta_Map.Halo2BMap.RawLocation RawLocation { get; protected set; }
        public int RawDataOffset { get; protected set; }
        #endregion

        #region Constructors
        public Model(int ReflexiveStart, IO IO) {
            IO.OpenIO();
            IO.MapStream.Position = ReflexiveStart + 0x40;
            int pRawOffset = IO.In.ReadInt32();
            RawLocation = Halo_2_Beta_Map.Halo2BMap.RawLocator(ref pRawOffset);
            RawDataOffset = pRawOffset;
            // For any other location, HeaderData and MeshData stay null.
            if (RawLocation == Halo_2_Beta_Map.Halo2BMap.RawLocation.RawTable) {
                // Four bytes are skipped before the 364-byte header and four after it, so the mesh
                // record starts at RawDataOffset + 372.
                IO.MapStream.Position = RawDataOffset + 4;
                HeaderData = new RawHeaderData(IO.MapStream);
                IO.MapStream.Position += 4;
                MeshData = new MeshInformationData(IO.MapStream);
            }
            IO.CloseIO();
        }
        #endregion
    }
}
