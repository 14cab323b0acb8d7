/*
 * Reads one fixed-layout mesh record from the stream's current position, filling the fields in
 * file order. It uses little-endian BinaryReader reads: five shorts (10 bytes), 4 bytes, one short
 * (2), 16 bytes, four floats (16) and six floats (24). That totals 72 bytes, matching Size.
 */
using System;
using System.IO;

namespace Nova.Raw_Data {
    public class MeshInformationData {
        public const uint Size = 72;
        public short UnknownEnum1;
        public short UnknownEnum2;
        public short ShaderIndex;
        public short IndiceStart;
        public short IndiceLength;
        public byte[] UnknownMiddle;
        public short UnknownEnum3;
        public byte[] UnknownEnd;
        public float UnknownBound1;
        public float UnknownBound2;
        public float UnknownBound3;
        public float UnknownBound4;
        public Range X;
        public Range Y;
        public Range Z;

        #region Constructors
        /// <summary>
        /// The reader is not disposed, so the stream stays open and ends 72 bytes further on. A
        /// short stream makes ReadInt16 or ReadSingle throw EndOfStreamException, while ReadBytes
        /// just returns fewer bytes.
        /// </summary>
        public MeshInformationData(Stream stream) {
            BinaryReader reader = new BinaryReader(stream);
            UnknownEnum1 = reader.ReadInt16();
            UnknownEnum2 = reader.ReadInt16();
            ShaderIndex = reader.ReadInt16();
            IndiceStart = reader.ReadInt16();
            IndiceLength = reader.ReadInt16();
            UnknownMiddle = reader.ReadBytes(4);
            UnknownEnum3 = reader.ReadInt16();
            UnknownEnd = reader.ReadBytes(16);
            UnknownBound1 = reader.ReadSingle();
            UnknownBound2 = reader.ReadSingle();
            UnknownBound3 = reader.ReadSingle();
            UnknownBound4 = reader.ReadSingle();
            // Range takes Lower first, so the first float of each pair is the lower bound.
            X = new Range(reader.ReadSingle(), reader.ReadSingle());
            Y = new Range(reader.ReadSingle(), reader.ReadSingle());
            Z = new Range(reader.ReadSingle(), reader.ReadSingle());
        }
        #endregion
    }
}
