/// <remarks>
/// This static class processes the raw data into 
/// an array that .NET Framework's methods can
/// read and present on screen.
/// (For example, picture formats.)
/// </remarks>
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
namespace Nova.Raw_Data
{
    /// <remarks>This static class processes the raw data into 
    /// an array that.NET Framework's methods can 
    /// read and present on screen.
    /// (For example, picture formats.)</remarks>
    public class BitmapExtensions
    {
        /// <summary>The supported bitmap formats for Nova's built-in
        /// picture viewer (for example "P8" or "R5G6B5")</summary>
        public enum BitmapFormat
        {
            /// <summary>
            /// These values are matched against the raw integer cast in GetBitsPerPixel, so they
            /// must keep their numbers. Numbers without a member fall through to the default there.
            /// </summary>
            A8 = 0,
            Y8 = 1,
            AY8 = 2,
            A8Y8 = 3,
            R5G6B5 = 6,
            A1R5G5B5 = 8,
            A4R4G4B4 = 9,
            X8R8G8B8 = 10,
            A8R8G8B8 = 11,
            DXT1 = 14,
            DXT3 = 15,
            DXT5 = 16,
            P8 = 17,
            Lightmap = 18,
            Unknown = 22
        };
        /// <summary>Makes a bitmap out of the specified block of memory.</summary>
        /// <returns>A picture to be printed on the screen.</returns>
        /// <param name="Height">The height of the resulting picture.</param>
        /// <param name="Width">The width of the resulting picture.</param>
        /// <param name="PixelOffset">The offset in the buffer where the picture data starts.</param>
        /// <param name="buffer">The source block of memory of which the picture is made from.</param>
        /// <param name="Depth">Defines which slice of the n-bit texture has been chosen.</param>
        /// <param name="Swizzled">Whether the picture is swizzled or not.</param>
        /// <param name="MipmapCount">The count of mipmaps which the picture has.</param>
        /// <param name="BitmapFlags">The array of booleans which define whether the picture has mipmaps, chromakey or is powered-of-two.</param>
        public static Bitmap Load(int Height, int Width, int PixelOffset, BitmapFormat t, byte[] buffer, int Depth, bool Swizzled, int MipmapCount, bool[] BitmapFlags)
        {
            int swizzledOrLinear = Width;
            int MipmapSize = Height;
            int OriginalNumberOfPixels = 0;
            int NewNumberOfPixels = 0;
            int PixelWidthForCopying = 0;
            var PResult = PixelFormat.Undefined;
            Bitmap retBitmap = new Bitmap(1, 1);
            // TheResult starts as the caller's buffer itself, so unswizzled data is copied
            // straight from buffer index 0, not from PixelOffset.
            byte[] TheResult = buffer;
            byte[] OneByteImagedata = null;
            // Padding is applied only when MipmapCount is zero; with any mipmaps Width is used as
            // given.
            if (MipmapCount == 0)
            {
                // Account the byte alignment
                swizzledOrLinear = Width + (16 - Width % 16 == 16 ? 0 : 16 - Width % 16);
                MipmapSize = Height;
            }
            switch (t)
            {
                case BitmapFormat.DXT1:
                    // The DXT decoders take the padded width and produce 4 bytes per pixel,
                    // matching the 32bpp bitmap.
                    TheResult = BitmapRaw.DecodeDXT1(swizzledOrLinear, MipmapSize, TheResult);
                    PResult = PixelFormat.Format32bppArgb;
                    PixelWidthForCopying = 4;
                    break;
                case BitmapFormat.DXT3:
                    TheResult = BitmapRaw.DecodeDXT3(swizzledOrLinear, MipmapSize, TheResult);
                    PResult = PixelFormat.Format32bppArgb;
                    PixelWidthForCopying = 4;
                    break;
                case BitmapFormat.DXT5:
                    TheResult = BitmapRaw.DecodeDXT5(swizzledOrLinear, MipmapSize, TheResult);
                    PResult = PixelFormat.Format32bppArgb;
                    PixelWidthForCopying = 4;
                    break;
                case BitmapFormat.A8R8G8B8:
                    if (Swizzled)
                        TheResult = BitmapRaw.HandleSwizzle(TheResult, swizzledOrLinear, Height, Depth, 32, true);
                    PResult = PixelFormat.Format32bppArgb;
                    PixelWidthForCopying = 4;
                    break;
                case BitmapFormat.X8R8G8B8:
                    if (Swizzled) TheResult = BitmapRaw.HandleSwizzle(TheResult, swizzledOrLinear, Height, -1, 32, true);
                    // Format32bppRgb ignores the fourth byte, so the X padding byte never acts as
                    // alpha.
                    PResult = PixelFormat.Format32bppRgb; // PRGB doesn't work as expected :(
                    PixelWidthForCopying = 4;
                    break;
                case BitmapFormat.A4R4G4B4:
                    if (Swizzled) TheResult = BitmapRaw.Swizzle(TheResult, PixelOffset, swizzledOrLinear, MipmapSize, -1, 16, true);
                    PResult = PixelFormat.Format32bppArgb;
                    // Two bytes a pixel in, four out: the low byte holds green and blue, the high
                    // byte alpha and red, each nibble scaled to a whole byte (F gives FF).
                    OriginalNumberOfPixels = TheResult.Length / 2;
                    OneByteImagedata = new byte[TheResult.Length * 2];
                    for (int i = 0; i < OriginalNumberOfPixels; i++)
                    {
                        int d = i * 4;
                        OneByteImagedata[d] = (byte)((TheResult[i * 2] & 0x0F) * 17);
                        OneByteImagedata[d + 1] = (byte)((TheResult[i * 2] >> 4) * 17);
                        OneByteImagedata[d + 2] = (byte)((TheResult[i * 2 + 1] & 0x0F) * 17);
                        OneByteImagedata[d + 3] = (byte)((TheResult[i * 2 + 1] >> 4) * 17);
                    }
                    TheResult = OneByteImagedata;
                    PixelWidthForCopying = 4;
                    break;                    
                case BitmapFormat.Unknown:
                    if (Swizzled) TheResult = BitmapRaw.Swizzle(TheResult, 0, swizzledOrLinear, MipmapSize, -1, 16, true);
                    PixelWidthForCopying = 2;
                    break;
                case BitmapFormat.A1R5G5B5:
                    if (Swizzled) TheResult = BitmapRaw.Swizzle(TheResult, PixelOffset, swizzledOrLinear, MipmapSize, -1, 16, true);
                    PResult = PixelFormat.Format16bppArgb1555;
                    PixelWidthForCopying = 2;
                    break;
                case BitmapFormat.R5G6B5:
                    if (Swizzled) TheResult = BitmapRaw.Swizzle(TheResult, PixelOffset, swizzledOrLinear, MipmapSize, -1, 16, true);
                    PResult = PixelFormat.Format16bppRgb565;
                    PixelWidthForCopying = 2;
                    break;
                case BitmapFormat.A8Y8:
                    if (Swizzled)
                        TheResult = BitmapRaw.Swizzle(TheResult, PixelOffset, swizzledOrLinear, MipmapSize, Depth, 16, true);
                    PResult = PixelFormat.Format32bppArgb;
                    NewNumberOfPixels = TheResult.Length / 2;
                    OneByteImagedata = new byte[NewNumberOfPixels * 4];
                    for (int i = 0; i < NewNumberOfPixels; i++)
                    {
                        int e = i * 2;
                        OneByteImagedata[i * 4] = TheResult[e];
                        OneByteImagedata[i * 4 + 1] = TheResult[e];
                        OneByteImagedata[i * 4 + 2] = TheResult[e];
                        OneByteImagedata[i * 4 + 3] = TheResult[e + 1];
                    }
                    TheResult = OneByteImagedata;
                    PixelWidthForCopying = 4;
                    break;
                case BitmapFormat.P8:
                    if (Swizzled) TheResult = BitmapRaw.Swizzle(TheResult, PixelOffset, swizzledOrLinear, MipmapSize, Depth, 8, true);
                    PResult = PixelFormat.Format32bppArgb;
                    // The palette is loaded lazily on first use and reused afterwards. Each index
                    // byte becomes its palette entry's R, G, B and A, so output is four times the
                    // input length.
                    if (!BitmapRaw.H2PaletteLoaded)
                        BitmapRaw.LoadHalo2Palette();
                    OneByteImagedata = new byte[TheResult.Length * 4];
                    for (int i = 0; i < TheResult.Length; i++)
                    {
                        int f = i * 4;
                        OneByteImagedata[f] = BitmapRaw.H2Palette[TheResult[i]].R;
                        OneByteImagedata[f + 1] = BitmapRaw.H2Palette[TheResult[i]].G;
                        OneByteImagedata[f + 2] = BitmapRaw.H2Palette[TheResult[i]].B;
                        OneByteImagedata[f + 3] = BitmapRaw.H2Palette[TheResult[i]].A;
                    }
                    TheResult = OneByteImagedata;
                    PixelWidthForCopying = 4;
                    break;
                case BitmapFormat.Y8:
                    if (Swizzled)
                        TheResult = BitmapRaw.Swizzle(TheResult, PixelOffset, swizzledOrLinear, MipmapSize, Depth, 8, true);
                    PResult = PixelFormat.Format32bppArgb;
                    OneByteImagedata = new byte[TheResult.Length * 4];
                    for (int j = 0; j < TheResult.Length; j++)
                    {
                        int g = j * 4;
                        OneByteImagedata[g] = TheResult[j];
                        OneByteImagedata[g + 1] = TheResult[j];
                        OneByteImagedata[g + 2] = TheResult[j];
                        // Y8 has no alpha, so every pixel is opaque grey with the same value in
                        // all three colour bytes.
                        OneByteImagedata[g + 3] = 0xFF;
                    }
                    TheResult = OneByteImagedata;
                    PixelWidthForCopying = 4;
                    break;
                case BitmapFormat.A8:
                    if (Swizzled)
                        TheResult = BitmapRaw.Swizzle(TheResult, PixelOffset, swizzledOrLinear, MipmapSize, Depth, 8, true);
                    PResult = PixelFormat.Format32bppArgb;
                    OneByteImagedata = new byte[TheResult.Length * 4];
                    for (int k = 0; k < TheResult.Length; k++)
                    {
                        int h = k * 4;
                        // A8 carries only alpha, so pixels become white with the source byte as
                        // alpha. For example, 0x80 gives FF FF FF 80, half-transparent white.
                        OneByteImagedata[h] = 0xFF;
                        OneByteImagedata[h + 1] = 0xFF;
                        OneByteImagedata[h + 2] = 0xFF;
                        OneByteImagedata[h + 3] = TheResult[k];
                    }
                    TheResult = OneByteImagedata;
                    PixelWidthForCopying = 4;
                    break;
                case BitmapFormat.AY8:
                    if (Swizzled)
                        TheResult = BitmapRaw.Swizzle(TheResult, PixelOffset, swizzledOrLinear, MipmapSize, Depth, 8, true);
                    PResult = PixelFormat.Format32bppArgb;
                    OneByteImagedata = new byte[TheResult.Length * 4];
                    for (int l = 0; l < TheResult.Length; l++)
                    {
                        // AY8 is expanded the same way as Y8: opaque grey from one byte.
                        int i = l * 4;
                        OneByteImagedata[i] = TheResult[l];
                        OneByteImagedata[i + 1] = TheResult[l];
                        OneByteImagedata[i + 2] = TheResult[l];
                        OneByteImagedata[i + 3] = 0xFF;
                    }
                    TheResult = OneByteImagedata;
                    PixelWidthForCopying = 4;
                    break;
                default:
                    // Formats without a case, such as Lightmap, return the Not_Supported picture
                    // before any bitmap is allocated.
                    return Nova.Properties.Resources.Not_Supported;
            }
            BitmapData bmD = null;
            try
            {
                retBitmap = new Bitmap(swizzledOrLinear, MipmapSize, PResult);
                bmD = retBitmap.LockBits(new Rectangle(new Point(0, 0), retBitmap.Size), ImageLockMode.WriteOnly, PResult);
                if (TheResult != null)
                    Marshal.Copy(TheResult, 0, bmD.Scan0, MipmapSize * swizzledOrLinear * PixelWidthForCopying);
                else
                {
                    retBitmap.UnlockBits(bmD);
                    retBitmap.Dispose();
                    return Nova.Properties.Resources.Nulled_Buffer;
                }
                retBitmap.UnlockBits(bmD);
                return retBitmap;
            }
            catch
            {
                // Any failure in making the bitmap or copying into it, such as a pixel format
                // with no value (Unknown), releases the bitmap and gives a new copy of the
                // Not_Supported picture.
                if (bmD != null)
                    retBitmap.UnlockBits(bmD);
                retBitmap.Dispose();
                retBitmap = new Bitmap(Nova.Properties.Resources.Not_Supported);
            }
            return retBitmap;
        }
        /// <summary>Gets the amount of bits per each pixel depending on the format.</summary>
        /// <returns>Amount of bits per each pixel.</returns>
        /// <param name="FormatInt">The identifying number which is used on determining the format.</param>
        /// <remarks>Drawing.Image.GetPixelFormatSize() wasn't quite correct- AY8 for example is defined as 16 bits when it's actually 8</remarks>
        public static int GetBitsPerPixel(int FormatInt)
        {
            int BitsPerPixel = 1;
            // The cast does not validate, so numbers with no case, Lightmap included, return the
            // initial value of 1.
            switch ((BitmapFormat)FormatInt)
            {
                case BitmapFormat.DXT1:
                    // DXT1 stores 16 pixels in an 8-byte block: 64 / 16 = 4 bits per pixel.
                    BitsPerPixel = 4;
                    break;
                case BitmapFormat.DXT3:
                    // DXT3 stores 16 pixels in a 16-byte block: 128 / 16 = 8 bits per pixel.
                    BitsPerPixel = 8;
                    break;
                case BitmapFormat.DXT5:
                    // DXT5 uses the same 16-byte block as DXT3, so it is also 8 bits per pixel.
                    BitsPerPixel = 8;
                    break;
                case BitmapFormat.A8R8G8B8:
                    BitsPerPixel = 32;
                    break;
                case BitmapFormat.X8R8G8B8:
                    BitsPerPixel = 32;
                    break;
                case BitmapFormat.A4R4G4B4:
                    BitsPerPixel = 16;
                    break;
                case BitmapFormat.Unknown:
                    BitsPerPixel = 16;
                    break;
                case BitmapFormat.A1R5G5B5:
                    BitsPerPixel = 16;
                    break;
                case BitmapFormat.R5G6B5:
                    BitsPerPixel = 16;
                    break;
                case BitmapFormat.A8Y8:
                    BitsPerPixel = 16;
                    break;
                case BitmapFormat.P8:
                    BitsPerPixel = 8;
                    break;
                case BitmapFormat.Y8:
                    BitsPerPixel = 8;
                    break;
                case BitmapFormat.A8:
                    BitsPerPixel = 8;
                    break;
                case BitmapFormat.AY8:
                    BitsPerPixel = 8;
                    break;
            }
            return BitsPerPixel;
        }
    }
}
