using System;
using System.IO;

namespace Nova.Tests
{
    /// <summary>
    /// A made-up map set for the program: a map with "bitm", "mode" and "snd!" tags, plugins for
    /// the first two, and a shared map holding raw data that the map points into.
    /// </summary>
    public static class NovaMap
    {
        public const int Logo = TestMap.MetaStart + 0x100, Box = TestMap.MetaStart + 0x200;
        public const int Bitmaps = 0x4400, Sections = 0x4600, Raw = 0x8000, ModelRaw = 0x9000;

        public const string BitmPlugin = "<plugin><struct name='Bitmaps' offset='0' size='64'><short name='Width' offset='4'/>" +
            "<short name='Height' offset='6'/><enum16 name='Format' offset='12'/><int name='Raw Offset' offset='28'/></struct></plugin>";
        public const string ModePlugin = "<plugin><struct name='Sections' offset='0' size='80'><int name='Raw Offset' offset='64'/></struct></plugin>";

        /// <summary>A bitmap data block: its size, format, flags and where its raw data lies.</summary>
        public static void BitmapChunk(TestMap m, int Start, short Width, short Height, short Format, short Flags, int RawOffset, int RawSize)
        {
            m.Short(Start + 4, Width); m.Short(Start + 6, Height); m.Data[Start + 8] = 1; m.Short(Start + 12, Format);
            m.Short(Start + 14, Flags); m.Short(Start + 20, 1); m.Int(Start + 28, RawOffset); m.Int(Start + 52, RawSize);
        }

        /// <summary>Writes the files into Folder and returns the map's path.</summary>
        public static string Build(string Folder)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "bitm.xml"), BitmPlugin);
            File.WriteAllText(Path.Combine(Folder, "mode.xml"), ModePlugin);

            TestMap m = MapTests.TwoClassMap();
            m.Tag("bitm", null, "ui\\banner", MapTests.Ident(3), Logo, 0x10);
            m.Tag("mode", null, "objects\\box", MapTests.Ident(4), Box, 0x10);
            m.Tag("snd!", null, "sound\\beep", MapTests.Ident(5), Box, 0x10);
            m.Int(Logo, 2); m.Int(Logo + 4, Bitmaps + TestMap.Magic);
            // Chunk 0: 16 by 16 A8R8G8B8 in this map, red on the left and blue on the right.
            BitmapChunk(m, Bitmaps, 16, 16, 11, 0, Raw, 16 * 16 * 4);
            for (int p = 0; p < 256; p++)
                m.Bytes(Raw + p * 4, p % 16 < 8 ? new byte[] { 0, 0, 255, 255 } : new byte[] { 255, 0, 0, 255 });
            // Chunk 1: 8 by 8 swizzled Y8 in the shared map, where it sits at 0x100.
            BitmapChunk(m, Bitmaps + 64, 8, 8, 1, 8, unchecked((int)0x80000100), 64);
            byte[] Shared = new byte[0x200];
            for (int i = 0; i < 64; i++)
                Shared[0x100 + i] = (byte)(i * 4);
            File.WriteAllBytes(Path.Combine(Folder, "shared.map"), Shared);
            File.WriteAllBytes(Path.Combine(Folder, "mainmenu.map"), new byte[0x200]);

            m.Int(Box, 2); m.Int(Box + 4, Sections + TestMap.Magic);
            m.Int(Sections + 0x40, ModelRaw);
            m.Int(Sections + 80 + 0x40, unchecked((int)0x80000040));
            int h = ModelRaw + 4;
            m.Int(h, 5000); m.Int(h + 4, 1); m.Int(h + 16, 2); m.Int(h + 52, 300); m.Int(h + 96, 4); m.Int(h + 168, 6);
            int Mesh = ModelRaw + 372;
            m.Short(Mesh + 4, 7); m.Short(Mesh + 6, 10); m.Short(Mesh + 8, 290);
            float[] Bounds = { -1, 1, -2, 2, -3, 3 };
            for (int i = 0; i < 6; i++)
                m.Bytes(Mesh + 48 + i * 4, BitConverter.GetBytes(Bounds[i]));
            string MapPath = m.Save();
            string Target = Path.Combine(Folder, "test.map");
            File.Copy(MapPath, Target, true);
            File.Delete(MapPath);
            return Target;
        }
    }
}
