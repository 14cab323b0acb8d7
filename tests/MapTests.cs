using Halo_2_Beta_Map;
using Xunit;

namespace Nova.Tests
{
    public class MapTests
    {
        /// <summary>
        /// Both halves step by one per index: 0 gives 0xE0000001 and 2 gives 0xE0020003. unchecked
        /// is needed because 0xE0000001 is beyond int's range.
        /// </summary>
        public static int Ident(int Index) { return unchecked((int)0xE0000001) + Index * 0x10001; }

        public static TestMap TwoClassMap()
        {
            TestMap m = new TestMap();
            // The metas lie back to back from MetaStart: 0x100 bytes, then two of 0x80. A null
            // parent is expected to read back as "none".
            m.Tag("matg", null, "globals\\globals", Ident(0), TestMap.MetaStart, 0x100);
            m.Tag("bitm", null, "ui\\logo", Ident(1), TestMap.MetaStart + 0x100, 0x80);
            m.Tag("bitm", null, "ui\\cursor", Ident(2), TestMap.MetaStart + 0x180, 0x80);
            m.String("default");
            m.String("walk");
            return m;
        }

        [Fact]
        public void OpeningReadsHeaderEntriesAndStringTables()
        {
            Halo2BMap map = new Halo2BMap(TwoClassMap().Save());

            Assert.Equal(0x1000, map.Header.IndexHeaderOffset);
            Assert.Equal(TestMap.MetaStart, map.Header.MetaStart);
            Assert.Equal(Halo_2_Beta_Map.Map.Header.MapType.Multiplayer, map.Header.Type);
            Assert.Equal("testmap", map.Header.InternalName);
            Assert.Equal(3, map.IndexEntries.Count);
            Assert.Equal(TestMap.Magic, map.IndexTableHeader.SecondaryMagic);

            var cursor = map.IndexEntries[2];
            Assert.Equal("ui\\cursor", cursor.FileName);
            Assert.Equal("bitm", cursor.Extension);
            Assert.Equal("none", cursor.ParentExt);
            Assert.Equal(TestMap.MetaStart + 0x180, cursor.MetaOffset);
            // The in-memory address keeps the same 0x180 distance from the virtual meta start.
            Assert.Equal((uint)(TestMap.VirtualMetaStart + 0x180), cursor.MetaOffsetInMemory);
            Assert.Equal(0x80, cursor.Size);

            Assert.Equal(new[] { "default", "walk" }, map.StringTable);
            Assert.Equal(new[] { "default", "walk" }, map.String128Table);
            Assert.Same(map.IndexEntries[1], map.GetEntryFromIdent(Ident(1)));
        }

        [Theory]
        [InlineData(0x00001234, Halo2BMap.RawLocation.RawTable)]
        [InlineData(0x40001234, Halo2BMap.RawLocation.Mainmenu)]
        [InlineData(unchecked((int)0x80001234), Halo2BMap.RawLocation.Shared)]
        [InlineData(unchecked((int)0xC0001234), Halo2BMap.RawLocation.SinglePlayerShared)]
        public void RawLocatorReadsTheTopBitsAndClearsThem(int Offset, Halo2BMap.RawLocation Expected)
        {
            // The top two bits choose the location: 00 raw table, 01 main menu, 10 shared, 11
            // single-player shared. Only the low bits remain in Offset.
            Assert.Equal(Expected, Halo2BMap.RawLocator(ref Offset));
            Assert.Equal(0x1234, Offset);
        }

        [Fact]
        public void LogEventReachesTheHandler()
        {
            Halo2BMap map = new Halo2BMap(TwoClassMap().Save());
            string said = null;
            map.EventLogged += message => said = message;
            map.LogEvent("Loading");
            Assert.Equal("Loading", said);
        }
    }
}
