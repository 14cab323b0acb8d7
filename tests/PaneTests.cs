/*
 * Checks the window's bitmap and model panes on the made-up map set. It also checks the raw-data
 * decoders, the swizzler, the pixel-format loader and the bits-per-pixel table directly on
 * hand-built bytes. Pane checks start from Chosen, which selects a tag and returns its first
 * block. Decoder checks build their input with Block and read the output back with Pixel.
 */
using System;
using System.Drawing;
using System.Linq;
using Halo_2_Beta_Map;
using MetaEditor;
using Nova.Properties;
using Nova.Raw_Data;
using Xunit;
using F = Nova.Raw_Data.BitmapExtensions.BitmapFormat;

namespace Nova.Tests
{
    public class PaneTests
    {
        /// <summary>
        /// Opens a fresh window over a new map folder, selects the tag whose file name is Tag, and
        /// returns the first child of the block tree's root node as Block.
        /// </summary>
        static Main Chosen(string Tag, out ReflexiveNode Block)
        {
            Main Window = WindowTests.OpenWindow();
            Window.SelectTag(WindowTests.Entry(Window, Tag));
            Block = (ReflexiveNode)Window.BlockTree.Nodes[0].Nodes[0];
            return Window;
        }

        /// <summary>
        /// The cast throws unless the pane's image is a Bitmap; colours are compared as ARGB
        /// integers so alpha counts too.
        /// </summary>
        static int Argb(Image Image, int X, int Y)
        {
            return ((Bitmap)Image).GetPixel(X, Y).ToArgb();
        }

        [Fact]
        public void BitmapPaneShowsTheChunksPictureFromThisMapAndTheSharedMap()
        {
            ReflexiveNode Block;
            Main Window = Chosen("ui\\banner", out Block);
            Window.ShowChunk(Block, 0);
            // ShowChunk fills the field panel later, so the picture is read only once its four
            // controls are there.
            WindowTests.WaitFor(() => Window.FieldPanel.Controls.Count == 4);
            Assert.Equal(new Size(16, 16), Window.BitmapBox.Image.Size);
            Assert.Equal(Color.Red.ToArgb(), Argb(Window.BitmapBox.Image, 0, 0));
            Assert.Equal(Color.Blue.ToArgb(), Argb(Window.BitmapBox.Image, 15, 15));

            // Chunk 1 lies swizzled in the shared map: texel i holds 4 i, and (1, 0), (0, 1) and
            // (2, 0) are texels 1, 2 and 4.
            Window.ShowBitmap(Block, 1);
            Assert.Equal(new[] { 4, 8, 16 }, new[] { new Point(1, 0), new Point(0, 1), new Point(2, 0) }
                .Select(p => (int)((Bitmap)Window.BitmapBox.Image).GetPixel(p.X, p.Y).R));

            // Settings.Default is process-wide; clearing SharedPath makes chunk 1's data
            // unreachable, and ShowBitmap must then keep the previous image object and report why.
            Settings.Default.SharedPath = "";
            Image Before = Window.BitmapBox.Image;
            Window.ShowBitmap(Block, 1);
            Assert.Same(Before, Window.BitmapBox.Image);
            Assert.Equal("The bitmap's raw data lies in the Shared map, which is not set.", Window.StatusLabel.Text);
        }

        [Fact]
        public void ModelPaneReadsTheRawTableAndOnlyTheLocationElsewhere()
        {
            ReflexiveNode Block;
            Main Window = Chosen("objects\\box", out Block);
            // Chunk 0 keeps its raw data in the map's own raw table, so the header counts and the
            // first mesh's bounds are read and listed in ModelInfo.
            Model Model = Window.ShowModel(Block, 0);
            Assert.Equal(Halo2BMap.RawLocation.RawTable, Model.RawLocation);
            Assert.Equal(new uint[] { 5000, 1, 2, 300, 4, 6 }, new[] { Model.HeaderData.RawSize, Model.HeaderData.MeshInformationCount,
                Model.HeaderData.UnknownStruct8Count, Model.HeaderData.TriangleStripIndiceCount, Model.HeaderData.UnknownStruct32Count, Model.HeaderData.BoneMapCount });
            Assert.Equal(new float[] { 7, 10, 290, -1, 1, -3, 3 }, new float[] { Model.MeshData.ShaderIndex, Model.MeshData.IndiceStart,
                Model.MeshData.IndiceLength, Model.MeshData.X.Lower, Model.MeshData.X.Upper, Model.MeshData.Z.Lower, Model.MeshData.Z.Upper });
            Assert.Contains("Mesh informations: 1", Window.ModelInfo.Text);

            // Chunk 1's raw data lies in the shared map: only location and offset are read,
            // HeaderData stays null, and the info text gives 0x40 in decimal as 64.
            Model = Window.ShowModel(Block, 1);
            Assert.Equal(Halo2BMap.RawLocation.Shared, Model.RawLocation);
            Assert.Equal(0x40, Model.RawDataOffset);
            Assert.Null(Model.HeaderData);
            Assert.Equal("Raw location: Shared\nRaw offset: 64", Window.ModelInfo.Text);
        }

        /// <summary>
        /// Concatenates each part's bytes in order: ushort, uint and ulong go through BitConverter
        /// in machine byte order, and anything else must already be a byte array, so a plain int
        /// throws InvalidCastException.
        /// </summary>
        static byte[] Block(params object[] Parts)
        {
            return Parts.SelectMany(p => p is ushort ? BitConverter.GetBytes((ushort)p) : p is uint ? BitConverter.GetBytes((uint)p)
                : p is ulong ? BitConverter.GetBytes((ulong)p) : (byte[])p).ToArray();
        }

        /// <summary>Pixel I of a decoded 4x4 block as blue, green, red, alpha.</summary>
        static byte[] Pixel(byte[] Pixels, int I)
        {
            // Four bytes per pixel in row order, so pixel 5 of a 4x4 block is column 1 of row 1.
            return Pixels.Skip(I * 4).Take(4).ToArray();
        }

        [Fact]
        public void Dxt1DecodesBothColourModes()
        {
            // Red above blue: four colours, index 2 two thirds red.
            byte[] p = BitmapRaw.DecodeDXT1(4, 4, Block((ushort)0xF800, (ushort)0x001F, 0xAAAAAAAAu));
            Assert.Equal(new byte[] { 85, 0, 170, 255 }, Pixel(p, 5));
            // Blue not above red: three colours, index 3 transparent black, index 2 the middle.
            p = BitmapRaw.DecodeDXT1(4, 4, Block((ushort)0x001F, (ushort)0xF800, 0xFFFFFFFEu));
            Assert.Equal(new byte[] { 127, 0, 127, 255 }, Pixel(p, 0));
            Assert.Equal(new byte[] { 0, 0, 0, 0 }, Pixel(p, 1));
        }

        [Fact]
        public void Dxt3TakesExplicitAlphaAndDxt5InterpolatesIt()
        {
            // White and black end points with all indices 0, so every pixel is white and only
            // alpha varies.
            byte[] Colour = Block((ushort)0xFFFF, (ushort)0x0000, 0u);
            // DXT3 alpha is one nibble per pixel from the low end: 5 for pixel 0 widens to 5·17 =
            // 85, and F for pixel 2 to 255.
            byte[] p = BitmapRaw.DecodeDXT3(4, 4, Block(0x0000000000000F05ul, Colour));
            Assert.Equal(new byte[] { 255, 255, 255, 85 }, Pixel(p, 0));
            Assert.Equal(255, Pixel(p, 2)[3]);

            // End points 200 and 60: pixels 1 to 3 take codes 1, 2 and 7 of the eight-value ramp.
            p = BitmapRaw.DecodeDXT5(4, 4, Block(new byte[] { 200, 60, 0x88, 0x0E, 0, 0, 0, 0 }, Colour));
            // Code 2 is (6·200 + 60)/7 = 180 and code 7 is (200 + 6·60)/7 = 80.
            Assert.Equal(new[] { 60, 180, 80 }, new[] { 1, 2, 3 }.Select(i => (int)Pixel(p, i)[3]));
            // End points 60 and 200: six values, then codes 6 and 7 are 0 and 255.
            p = BitmapRaw.DecodeDXT5(4, 4, Block(new byte[] { 60, 200, 0xF0, 0x01, 0, 0, 0, 0 }, Colour));
            Assert.Equal(new[] { 60, 0, 255 }, new[] { 0, 1, 2 }.Select(i => (int)Pixel(p, i)[3]));
        }

        [Fact]
        public void SwizzleInterleavesXAndYAndComesBack()
        {
            byte[] Rows = Enumerable.Range(0, 32).Select(i => (byte)i).ToArray();
            // Rows holds texel (x, y) at y·8 + x, so each output byte names the position it came
            // from.
            byte[] Swizzled = BitmapRaw.Swizzle(Rows, 0, 8, 4, 1, 8, false);
            // (1, 0) is texel 1, (0, 1) texel 2, (2, 0) texel 4; past the height, x's bits go on alone.
            Assert.Equal(new byte[] { 0, 1, 8, 9, 2, 3, 10, 11 }, Swizzled.Take(8));
            // Texel 10 is binary 1010: x0 = 0, y0 = 1, x1 = 0, y1 = 1, so it holds (0, 3), which
            // is byte 24.
            Assert.Equal(24, Swizzled[10]);
            Assert.Equal(Rows, BitmapRaw.HandleSwizzle(Swizzled, 8, 4, 1, 8, true));
            // The second argument starts reading past the two leading 9s, so they do not reach the
            // result.
            Assert.Equal(Rows, BitmapRaw.Swizzle(new byte[] { 9, 9 }.Concat(Swizzled).ToArray(), 2, 8, 4, -1, 8, true));
        }

        [Fact]
        public void LoadWidensSixteenBitFormatsAndRefusesUnknownOnes()
        {
            // A4R4G4B4: alpha 8, red F, green 4, blue 2.
            Bitmap b = BitmapExtensions.Load(1, 2, 0, F.A4R4G4B4, new byte[] { 0x42, 0x8F, 0x42, 0x8F }, 1, false, 1, new bool[32]);
            Assert.Equal(Color.FromArgb(0x88, 0xFF, 0x44, 0x22), b.GetPixel(1, 0));
            // A8Y8: intensity, then alpha.
            b = BitmapExtensions.Load(1, 2, 0, F.A8Y8, new byte[] { 10, 255, 200, 128 }, 1, false, 1, new bool[32]);
            Assert.Equal(Color.FromArgb(128, 200, 200, 200), b.GetPixel(1, 0));
            // Lightmap and Unknown formats return the Not_Supported resource picture, recognised
            // here only by its size.
            Assert.Equal(Resources.Not_Supported.Size, BitmapExtensions.Load(4, 4, 0, F.Lightmap, new byte[64], 1, false, 1, new bool[32]).Size);
            Assert.Equal(Resources.Not_Supported.Size, BitmapExtensions.Load(4, 4, 0, F.Unknown, new byte[32], 1, false, 1, new bool[32]).Size);
            // Without this, both placeholder pictures could share one size and the size checks
            // above would prove nothing.
            Assert.NotEqual(Resources.Not_Supported.Size, Resources.Nulled_Buffer.Size);
        }

        [Fact]
        public void BitsPerPixelTable()
        {
            // GetBitsPerPixel takes the raw format number, hence the cast; DXT1 counts 4 bits and
            // Lightmap 1.
            Assert.Equal(new[] { 4, 8, 8, 32, 16, 8, 8, 8, 8, 1 }, new[] { F.DXT1, F.DXT3, F.DXT5, F.A8R8G8B8, F.R5G6B5, F.AY8, F.P8, F.Y8, F.A8, F.Lightmap }
                .Select(f => BitmapExtensions.GetBitsPerPixel((int)f)));
        }
    }
}
