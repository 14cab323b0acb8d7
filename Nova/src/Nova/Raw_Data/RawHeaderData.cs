/*
 * Reads a 364-byte raw header and keeps only its count fields. The gaps between them go into one
 * buffer.
 */
using System.Xml.Serialization;
using System.IO;

namespace Nova.Raw_Data {
    public class RawHeaderData {
        #region Unserialized
        public const uint Size = 364;
        public uint RawSize;
        private byte[] UnknownBuffer;
        public uint MeshInformationCount;
        public uint UnknownStruct8Count;
        public uint TriangleStripIndiceCount;
        public uint UnknownStruct32Count;
        public uint BoneMapCount;
        #endregion

        #region Constructors
        public RawHeaderData(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            // The read order is RawSize, MeshInformationCount, then an 8-byte gap. Adding
            // 4+4+8+4+32+4+40+4+68+4+192 gives 364, matching Size.
            RawSize = reader.ReadUInt32();
            MeshInformationCount = reader.ReadUInt32();
            // Each gap read replaces the buffer, so only the final 192 bytes remain. The reader is
            // not disposed, leaving the stream open after the header.
            UnknownBuffer = reader.ReadBytes(8);
            UnknownStruct8Count = reader.ReadUInt32();
            UnknownBuffer = reader.ReadBytes(32);
            TriangleStripIndiceCount = reader.ReadUInt32();
            UnknownBuffer = reader.ReadBytes(40);
            UnknownStruct32Count = reader.ReadUInt32();
            UnknownBuffer = reader.ReadBytes(68);
            BoneMapCount = reader.ReadUInt32();
            UnknownBuffer = reader.ReadBytes(192);
        }
        #endregion
    }
}
