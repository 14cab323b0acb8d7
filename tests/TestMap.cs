/*
 * Lays out a whole map in a 64 KiB zero-filled array. Callers write meta at file offsets with Int,
 * Short, Bytes and Text, and register tags and strings. Save then fills the header, string
 * sections and tag index around that meta and writes the array to a new temporary file, returning
 * its path; it can run again after more changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Nova.Tests
{
    /// <summary>
    /// Writes a small map file in the layout the map reader reads: header, 128-byte strings, string
    /// index and table, index header with entries and names, then meta from MetaStart. The first
    /// tag's meta must start at MetaStart, since its virtual offset sets the secondary magic.
    /// </summary>
    public class TestMap
    {
        public const int IndexHeaderOffset = 0x1000, MetaStart = 0x4000, VirtualMetaStart = 0x10000000;
        /// <summary>
        /// Adding Magic turns a file offset into a virtual one: 0x4100 becomes 0x10000100.
        /// </summary>
        public const int Magic = VirtualMetaStart - MetaStart;
        const int PrimaryConstant = 0x20000000, Strings128Offset = 0x400;

        /// <summary>
        /// Every offset written must fit in these 0x10000 bytes, or CopyTo throws.
        /// </summary>
        public readonly byte[] Data = new byte[0x10000];
        readonly List<object[]> Tags = new List<object[]>();
        readonly List<string> Strings = new List<string>();

        public void Tag(string Class, string Parent, string Name, int Ident, int MetaOffset, int Size)
        {
            // Kept in call order as class, parent, name, ident, meta offset and size; Save writes
            // entries in that order.
            Tags.Add(new object[] { Class, Parent, Name, Ident, MetaOffset, Size });
        }

        public void String(string Text) { Strings.Add(Text); }

        public void Int(int Offset, int Value) { BitConverter.GetBytes(Value).CopyTo(Data, Offset); }

        public void Short(int Offset, short Value) { BitConverter.GetBytes(Value).CopyTo(Data, Offset); }

        public void Bytes(int Offset, byte[] Value) { Value.CopyTo(Data, Offset); }

        /// <summary>
        /// No terminator is written; the zero bytes already in the array end the text.
        /// </summary>
        public void Text(int Offset, string Value) { Bytes(Offset, Encoding.ASCII.GetBytes(Value)); }

        /// <summary>A four-character code as the map stores it, reversed, or FF bytes for "none".</summary>
        void Code(int Offset, string Value)
        {
            if (Value == null) Int(Offset, -1);
            else { char[] c = Value.ToCharArray(); Array.Reverse(c); Text(Offset, new string(c)); }
        }

        public string Save()
        {
            Int(4, 8); Int(8, Data.Length); Int(16, IndexHeaderOffset); Int(20, MetaStart - IndexHeaderOffset);
            Int(24, Data.Length - MetaStart); Int(320, 1); Text(408, "testmap");
            // Each string goes in a 128-byte slot from 0x400, then a four-byte index, then a table
            // of zero-ended strings; with 3 strings the index starts at 0x580 and the table at
            // 0x58C.
            int IndexOffset = Strings128Offset + Strings.Count * 128, TableOffset = IndexOffset + Strings.Count * 4;
            Int(352, Strings128Offset); Int(356, Strings.Count); Int(364, IndexOffset); Int(368, TableOffset);
            int Position = TableOffset;
            for (int i = 0; i < Strings.Count; i++)
            {
                Text(Strings128Offset + i * 128, Strings[i]);
                // Index values count from the table's start: strings ab and c get 0 and 3.
                Int(IndexOffset + i * 4, Position - TableOffset);
                Text(Position, Strings[i]);
                Position += Strings[i].Length + 1;
            }
            Int(360, Position - TableOffset);

            Int(IndexHeaderOffset, PrimaryConstant); Int(IndexHeaderOffset + 12, Tags.Count);
            Text(IndexHeaderOffset + 16, "sgat");
            // Entries are 32 bytes each from 20 bytes past the index header, and names follow the
            // last entry.
            int Entry = IndexHeaderOffset + 20, Name = Entry + Tags.Count * 32;
            foreach (object[] t in Tags)
            {
                Code(Entry, (string)t[0]); Code(Entry + 4, (string)t[1]); Code(Entry + 8, null);
                Int(Entry + 12, (int)t[3]);
                // Name pointers count from the first entry plus PrimaryConstant: with two tags the
                // first name, at 0x1054, is stored as 0x20000040.
                Int(Entry + 16, Name + PrimaryConstant - (IndexHeaderOffset + 20));
                Int(Entry + 20, (int)t[4] + Magic); Int(Entry + 24, (int)t[5]);
                Text(Name, (string)t[2]);
                Name += ((string)t[2]).Length + 1;
                Entry += 32;
            }
            string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".map");
            File.WriteAllBytes(Path, Data);
            return Path;
        }
    }
}
