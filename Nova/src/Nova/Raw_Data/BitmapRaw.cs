using System;
using System.Drawing;

namespace Nova.Raw_Data
{
    /// <summary>
    /// Turns raw bitmap data into rows of pixels: the block-compressed formats decoded to 4 bytes a
    /// pixel (blue, green, red, alpha, as a 32bpp Bitmap holds them), and the console's swizzled
    /// texel order turned into rows and back.
    /// </summary>
    public class BitmapRaw
    {
        #region Palette
        /// <summary>The 256 colours of P8 bitmaps, loaded by LoadHalo2Palette.</summary>
        public static Color[] H2Palette = new Color[256];

        public static bool H2PaletteLoaded = false;

        /// <summary>
        /// The game's own palette can't be had here: this loads a plain grey ramp in its place,
        /// entry i being i, i, i and opaque.
        /// </summary>
        public static void LoadHalo2Palette()
        {
            for (int i = 0; i < 256; i++)
                H2Palette[i] = Color.FromArgb(255, i, i, i);
            H2PaletteLoaded = true;
        }
        #endregion

        #region DXT
        public static byte[] DecodeDXT1(int Width, int Height, byte[] Data)
        {
            return DecodeBlocks(Width, Height, Data, 8, 0, true, null);
        }

        public static byte[] DecodeDXT3(int Width, int Height, byte[] Data)
        {
            return DecodeBlocks(Width, Height, Data, 16, 8, false, ExplicitAlpha);
        }

        public static byte[] DecodeDXT5(int Width, int Height, byte[] Data)
        {
            return DecodeBlocks(Width, Height, Data, 16, 8, false, InterpolatedAlpha);
        }

        /// <summary>
        /// Decodes 4x4 blocks, left to right and top to bottom. Each block's colour part sits at
        /// ColourStart; Alpha, when given, fills the 16 alpha values from the block's start.
        /// </summary>
        private static byte[] DecodeBlocks(int Width, int Height, byte[] Data, int BlockSize, int ColourStart, bool ThreeColourMode, Action<byte[], int, byte[]> Alpha)
        {
            byte[] Pixels = new byte[Width * Height * 4];
            byte[] Alphas = new byte[16];
            int Block = 0;
            for (int by = 0; by < Height; by += 4)
            {
                for (int bx = 0; bx < Width; bx += 4, Block += BlockSize)
                {
                    byte[][] Colours = BlockColours(Data, Block + ColourStart, ThreeColourMode);
                    uint Indices = BitConverter.ToUInt32(Data, Block + ColourStart + 4);
                    if (Alpha != null)
                        Alpha(Data, Block, Alphas);
                    for (int i = 0; i < 16; i++)
                    {
                        int x = bx + (i % 4), y = by + (i / 4);
                        if (x >= Width || y >= Height)
                            continue;
                        byte[] Colour = Colours[(Indices >> (2 * i)) & 3];
                        int p = (y * Width + x) * 4;
                        Pixels[p] = Colour[0];
                        Pixels[p + 1] = Colour[1];
                        Pixels[p + 2] = Colour[2];
                        Pixels[p + 3] = Alpha != null ? Alphas[i] : Colour[3];
                    }
                }
            }
            return Pixels;
        }

        /// <summary>
        /// The four colours of a block, as blue, green, red, alpha. Two RGB565 end points come
        /// first; when the first is not above the second and the three-colour mode is allowed, the
        /// third colour is their middle and the fourth is transparent black.
        /// </summary>
        private static byte[][] BlockColours(byte[] Data, int Offset, bool ThreeColourMode)
        {
            ushort c0 = BitConverter.ToUInt16(Data, Offset), c1 = BitConverter.ToUInt16(Data, Offset + 2);
            byte[] a = Rgb565(c0), b = Rgb565(c1);
            byte[][] Colours = { a, b, new byte[4], new byte[4] };
            bool FourColours = c0 > c1 || !ThreeColourMode;
            for (int i = 0; i < 3; i++)
            {
                Colours[2][i] = (byte)(FourColours ? (2 * a[i] + b[i]) / 3 : (a[i] + b[i]) / 2);
                Colours[3][i] = (byte)(FourColours ? (a[i] + 2 * b[i]) / 3 : 0);
            }
            Colours[2][3] = 255;
            Colours[3][3] = (byte)(FourColours ? 255 : 0);
            return Colours;
        }

        private static byte[] Rgb565(ushort Colour)
        {
            int r = (Colour >> 11) & 31, g = (Colour >> 5) & 63, b = Colour & 31;
            return new byte[] { (byte)((b << 3) | (b >> 2)), (byte)((g << 2) | (g >> 4)), (byte)((r << 3) | (r >> 2)), 255 };
        }

        /// <summary>DXT3: 4 bits of alpha a pixel, scaled to a byte.</summary>
        private static void ExplicitAlpha(byte[] Data, int Block, byte[] Alphas)
        {
            ulong Bits = BitConverter.ToUInt64(Data, Block);
            for (int i = 0; i < 16; i++)
                Alphas[i] = (byte)(((Bits >> (4 * i)) & 15) * 17);
        }

        /// <summary>
        /// DXT5: two alpha end points, then 3 bits a pixel choosing between them and the values
        /// between; with the first not above the second, 0 and 255 take the last two places.
        /// </summary>
        private static void InterpolatedAlpha(byte[] Data, int Block, byte[] Alphas)
        {
            int a0 = Data[Block], a1 = Data[Block + 1];
            int[] Values = new int[8];
            Values[0] = a0;
            Values[1] = a1;
            if (a0 > a1)
            {
                for (int i = 1; i < 7; i++)
                    Values[i + 1] = ((7 - i) * a0 + i * a1) / 7;
            }
            else
            {
                for (int i = 1; i < 5; i++)
                    Values[i + 1] = ((5 - i) * a0 + i * a1) / 5;
                Values[6] = 0;
                Values[7] = 255;
            }
            ulong Bits = 0;
            for (int i = 0; i < 6; i++)
                Bits |= (ulong)Data[Block + 2 + i] << (8 * i);
            for (int i = 0; i < 16; i++)
                Alphas[i] = (byte)Values[(Bits >> (3 * i)) & 7];
        }
        #endregion

        #region Swizzle
        public static byte[] HandleSwizzle(byte[] Data, int Width, int Height, int Depth, int BitsPerPixel, bool Deswizzle)
        {
            return Swizzle(Data, 0, Width, Height, Depth, BitsPerPixel, Deswizzle);
        }

        /// <summary>
        /// Converts between rows of pixels and the console's swizzled order, where a pixel's place
        /// interleaves the bits of x, y (and z for a volume) from the lowest up, for as long as
        /// each dimension has bits. Deswizzle turns swizzled data into rows; otherwise rows are
        /// swizzled. Offset is where the pixels start in Data.
        /// </summary>
        public static byte[] Swizzle(byte[] Data, int Offset, int Width, int Height, int Depth, int BitsPerPixel, bool Deswizzle)
        {
            Depth = Math.Max(Depth, 1);
            int PixelSize = BitsPerPixel / 8;
            byte[] Result = new byte[Width * Height * Depth * PixelSize];
            for (int z = 0; z < Depth; z++)
                for (int y = 0; y < Height; y++)
                    for (int x = 0; x < Width; x++)
                    {
                        int Linear = ((z * Height + y) * Width + x) * PixelSize;
                        int Swizzled = SwizzledIndex(x, y, z, Width, Height, Depth) * PixelSize;
                        int From = Offset + (Deswizzle ? Swizzled : Linear), To = Deswizzle ? Linear : Swizzled;
                        if (From + PixelSize <= Data.Length && To + PixelSize <= Result.Length)
                            Array.Copy(Data, From, Result, To, PixelSize);
                    }
            return Result;
        }

        private static int SwizzledIndex(int x, int y, int z, int Width, int Height, int Depth)
        {
            int Index = 0, Shift = 0;
            for (int Bit = 1; Bit < Width || Bit < Height || Bit < Depth; Bit <<= 1)
            {
                if (Bit < Width)
                    Index |= ((x & Bit) != 0 ? 1 : 0) << Shift++;
                if (Bit < Height)
                    Index |= ((y & Bit) != 0 ? 1 : 0) << Shift++;
                if (Bit < Depth)
                    Index |= ((z & Bit) != 0 ? 1 : 0) << Shift++;
            }
            return Index;
        }
        #endregion
    }
}
