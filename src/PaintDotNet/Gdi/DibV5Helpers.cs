using PaintDotNet.CodeAnalysis;
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static PaintDotNet.Gdi.GdiHelpers;
using static TerraFX.Interop.Windows.Windows;
namespace PaintDotNet.Gdi;

/// <summary>
/// Provides methods for converting between Paint.NET image types and Windows GDI DIB (Device-Independent Bitmap)
/// V5 (BITMAPV5HEADER) structures.
/// DIBV5 is the preferred format for passing image data to Windows system functions like the clipboard and drag-and-drop.
/// </summary>
internal static partial class DibV5Helpers
{
    /// <summary>
    /// Tries to get information about a BITMAPV5HEADER structure. This returns true if the information could be
    /// determined, or false if the structure data was not valid.
    /// </summary>
    /// <param name="pBitmapV5Header">The pointer to the BITMAPV5HEADER structure.</param>
    /// <param name="bitmapSize">The size (dimensions) of the bitmap represented by the BITMAPV5HEADER structure.</param>
    /// <param name="pixelFormat">The pixel format of the image data represented by the BITMAPV5HEADER structure.</param>
    public static unsafe bool TryGetBitmapV5Info(ExtentPtr<byte> pBitmapV5Header, out SizeInt32 bitmapSize, out PixelFormat pixelFormat)
    {
        // The span must hold a whole header before it can be read at all; a shorter buffer fails
        // without touching memory past its end.
        if (pBitmapV5Header.Length < sizeof(BITMAPV5HEADER))
        {
            bitmapSize = SizeInt32.Zero;
            pixelFormat = default;
            return false;
        }
        ref BITMAPV5HEADER bitmapHeader = ref pBitmapV5Header.Cast<BITMAPV5HEADER>()[0];
        // The header's own size field may not claim less than a V5 header, which rules out older,
        // smaller header versions passed in here.
        if (bitmapHeader.bV5Size < (uint)sizeof(BITMAPV5HEADER))
        {
            bitmapSize = SizeInt32.Zero;
            pixelFormat = default;
            return false;
        }
        int bitCount = bitmapHeader.bV5BitCount;
        uint compression = bitmapHeader.bV5Compression;
        if (bitCount == 32 && compression == BI_BITFIELDS)
        {
            // Only a full top-byte alpha mask counts as alpha; any other nonzero mask is treated
            // as no alpha.
            bool hasAlpha = bitmapHeader.bV5AlphaMask == 0xFF000000;
            // Red in the low byte and blue in the third byte means R,G,B,A byte order in memory;
            // every other mask layout falls back to the B,G,R order.
            bool isRgba = bitmapHeader.bV5BlueMask == 0x00FF0000 && bitmapHeader.bV5RedMask == 0x000000FF;
            pixelFormat = (isRgba, hasAlpha) switch
            {
                (true , true ) => PixelFormats.Rgba32,
                (true , false) => PixelFormats.Rgb32,
                (false, true ) => PixelFormats.Bgra32,
                (false, false) => PixelFormats.Bgr32
            };
        }
        #pragma warning disable IDE0045 // Convert to conditional expression
        else if (bitCount == 32 && compression == BI_RGB)
        {
            // Special case for precomputed Pbgra32 images: 
            // these should be 32bpp, with a zero compression format, and have a nonzero alpha mask.
            // By specification, the alpha mask should be ignored, but we can use it as a signal
            // to choose the correct pixel format. If it is 0, Bgr32 is the correct format. If there
            // is an alpha channel, we have precomputed alpha, so Pbgra32 is selected.
            bool hasAlpha = bitmapHeader.bV5AlphaMask == 0xFF000000;
            // A 32-bit BI_RGB image with a full alpha mask is read as premultiplied Bgra; with any
            // other mask the fourth byte is ignored.
            pixelFormat = hasAlpha ? PixelFormats.Pbgra32 : PixelFormats.Bgr32;
        }
        #pragma warning restore IDE0045 // Convert to conditional expression
        else if (bitCount == 24 && compression == BI_BITFIELDS)
        {
            // Must have alpha mask of zero for 24 bits per pixel.
            if (bitmapHeader.bV5AlphaMask != 0)
            {
                bitmapSize = SizeInt32.Zero;
                pixelFormat = default;
                return false;
            }
            bool isRgba = bitmapHeader.bV5BlueMask == 0x00FF0000 && bitmapHeader.bV5RedMask == 0x000000FF;
            // A 24-bit BI_BITFIELDS header is mapped to a 24-bit pixel format.
            pixelFormat = isRgba ? PixelFormats.Rgb24 : PixelFormats.Bgr24;
        }
        else if (bitCount == 24 && compression == BI_RGB)
        {
            pixelFormat = PixelFormats.Bgr24;
        }
        else if (bitCount == 16 && compression == BI_BITFIELDS)
        {
            uint rMask = bitmapHeader.bV5RedMask;
            uint gMask = bitmapHeader.bV5GreenMask;
            uint bMask = bitmapHeader.bV5BlueMask;
            // Only the exact 5-5-5 and 5-6-5 mask layouts are accepted; any other 16-bit mask set
            // fails.
            if (rMask == 0x7C00u && gMask == 0x03E0u && bMask == 0x001Fu)
            {
                pixelFormat = PixelFormats.Bgr16_555;
            }
            else if (rMask == 0xF800u && gMask == 0x07E0u && bMask == 0x001Fu)
            {
                pixelFormat = PixelFormats.Bgr16_565;
            }
            else
            {
                bitmapSize = SizeInt32.Zero;
                pixelFormat = default;
                return false;
            }
        }
        else if (bitCount == 16 && compression == BI_RGB)
        {
            // With BI_RGB at 16 bits, 5-5-5 is assumed without reading the masks.
            pixelFormat = PixelFormats.Bgr16_555;
        }
        else if (compression == BI_RGB && (bitCount == 1 || bitCount == 2 || bitCount == 4 || bitCount == 8))
        {
            // The branch condition limits bitCount to these four values, so the default arm is
            // never taken.
            pixelFormat = bitCount switch
            {
                1 => PixelFormats.Indexed1,
                2 => PixelFormats.Indexed2,
                4 => PixelFormats.Indexed4,
                8 => PixelFormats.Indexed8,
                _ => default
            };
        }
        else
        {
            bitmapSize = SizeInt32.Zero;
            pixelFormat = default;
            return false;
        }
        int width = bitmapHeader.bV5Width;
        int height = bitmapHeader.bV5Height;
        // A negative height marks a top-down image, so only zero is rejected; int.MinValue is
        // rejected because Math.Abs would overflow on it. Width must be positive.
        if (width <= 0 || height == 0 || height == int.MinValue)
        {
            bitmapSize = SizeInt32.Zero;
            pixelFormat = default;
            return false;
        }
        int actualHeight = Math.Abs(height);
        bitmapSize = new SizeInt32(width, actualHeight);
        return true;
    }

    /// <summary>
    /// Tries to create a bitmap source from a BITMAPV5HEADER structure.
    /// </summary>
    /// <param name="pBitmapV5Header">The pointer to the bitmap data.</param>
    /// <param name="source">Receives the bitmap source.</param>
    /// <returns>True if successful, false if unsuccessful.</returns>
    /// <remarks>
    /// <para>
    /// The <paramref name="pBitmapV5Header"/> should begin with the BITMAPV5HEADER structure. If the three
    /// color masks are included after the header, the BI_BITFIELDS compression type must be used. For indexed
    /// formats, the palette must follow the header.
    /// </para>
    /// <para>
    /// Precomputed alpha bitmaps can be created: the pixel format will be <see cref="PixelFormats.Pbgra32"/>.
    /// </para>
    /// </remarks>
    public static unsafe bool TryCreateBitmapSourceFromBitmapV5Unsafe(ExtentPtr<byte> pBitmapV5Header, [NotNullWhen(true)] out IBitmapSource? source)
    {
        if (!TryGetBitmapV5Info(pBitmapV5Header, out SizeInt32 bitmapSize, out PixelFormat pixelFormat))
        {
            source = null;
            return false;
        }
        ref BITMAPV5HEADER bitmapHeader = ref pBitmapV5Header.Cast<BITMAPV5HEADER>()[0];
        int bitsPerPixel = pixelFormat.GetBitsPerPixel();
        int width = bitmapSize.Width;
        int height = bitmapSize.Height;
        bool isTopDown = bitmapHeader.bV5Height < 0;
        bool indexed = pixelFormat.GetInfoNoAddRef().NumericRepresentation == PixelFormatNumericRepresentation.Indexed;
        // Rows are padded to whole DWORDs, so this stride is also the spacing between rows in the
        // buffer.
        int unpaddedStride = GetDibStrideFromBitsPerPixel(bitmapSize.Width, bitsPerPixel);
        long pixelsByteSize = (long)unpaddedStride * height;
        // Pixels follow the header at bV5Size by default; masks or a palette push the offset
        // further.
        long offsetToPixelsAligned = bitmapHeader.bV5Size;
        IPalette? palette = null;
        if (bitmapHeader.bV5Compression == BI_BITFIELDS)
        {
            long extra = pBitmapV5Header.Length - bitmapHeader.bV5Size;
            // The three masks after the header are only assumed present when the remaining bytes
            // equal the pixel data plus exactly 12 bytes; otherwise the pixels start right after
            // the header.
            if (extra == pixelsByteSize + 3 * sizeof(uint))
            {
                offsetToPixelsAligned += 3 * sizeof(uint);
            }
        }
        else if (indexed)
        {
            uint colorsUsedHeader = bitmapHeader.bV5ClrUsed;
            int paletteCountMax = 1 << bitsPerPixel;
            // A bV5ClrUsed of zero, or one above the maximum the bit depth allows, falls back to
            // the full palette size; for example 8 bpp with ClrUsed 300 uses 256 entries.
            int paletteCount = colorsUsedHeader > 0 && colorsUsedHeader <= (uint)paletteCountMax ? (int)colorsUsedHeader : paletteCountMax;
            long paletteSize = paletteCount * sizeof(ColorBgra32);
            if (pBitmapV5Header.Length < offsetToPixelsAligned + paletteSize)
            {
                source = null;
                return false;
            }
            ExtentPtr<byte> pPalette = pBitmapV5Header.Slice(bitmapHeader.bV5Size);
            ExtentPtr<ColorBgra32> pPaletteColors = pPalette.Cast<ColorBgra32>();
            ExtentPtr<ColorBgra32> pPaletteColorsSlice = pPaletteColors.Slice(0, paletteCount);
            using var rentedPaletteColors = pPaletteColorsSlice.ToRentedArray(true);
            for (int i = 0; i < rentedPaletteColors.Length; ++i)
            {
                // Palette entries carry a reserved byte rather than alpha, so every entry is
                // forced opaque.
                rentedPaletteColors[i].A = byte.MaxValue;
            }
            palette = ImagingFactory.Instance.CreatePalette(rentedPaletteColors);
            offsetToPixelsAligned += paletteSize;
        }
        try
        {
            // The buffer must hold every padded row at the computed offset, or no source is
            // created.
            if (pBitmapV5Header.Length < offsetToPixelsAligned + pixelsByteSize)
            {
                source = null;
                return false;
            }
            ExtentPtr<byte> pPixels = pBitmapV5Header.Slice(checked((nint)offsetToPixelsAligned));
            void* pFirstLine;
            int stride;
            if (isTopDown)
            {
                pFirstLine = pPixels.Ptr;
                stride = unpaddedStride;
            }
            else
            {
                // Bottom-up data stores the last visible row first, so the source starts at the
                // final stored row and walks back with a negative stride; for example height 3,
                // stride 16 starts at byte 32 with stride -16.
                nint offset = checked((nint)((height - 1) * (long)unpaddedStride));
                pFirstLine = pPixels.Slice(offset).Ptr;
                stride = -unpaddedStride;
            }
            source = new UnsafeBitmapSource(pixelFormat, pFirstLine, bitmapSize, stride, pPixels.Length, palette);
            return true;
        }
        finally
        {
            // The palette is released on every path; UnsafeBitmapSource is expected to hold its
            // own reference to it.
            palette?.Dispose();
        }
    }

    /// <summary>
    /// Converts the given <see cref="IIccBitmapSource"/> to a format that can be represented by a BITMAPV5HEADER
    /// structure. Usually this is the same as the source pixel format, but it can be a different, more supported
    /// <see cref="PixelFormat"/> in cases where no equivalent exists, such as differing byte orderings of the
    /// same components.
    /// </summary>
    public static IIccBitmapSource ConvertToDibV5CompatibleFormat(IIccBitmapSource iccSource)
    {
        PixelFormat sourcePixelFormat = iccSource.PixelFormat;
        bool formatCompatible = IsDibV5PixelFormat(sourcePixelFormat);
        // A source with no color profile is taken as sRGB already.
        bool colorspaceCompatible = iccSource.ColorProfile is null || iccSource.ColorProfile.IsDefinitelySrgb();
        if (formatCompatible && colorspaceCompatible)
        {
            // The caller owns the result either way, so the unchanged source is returned as a new
            // reference rather than itself.
            return iccSource.CreateRef();
        }
        // Without an embedded profile the pixel format's default profile describes the source.
        IColorProfile? sourceProfile = iccSource.ColorProfile?.CreateRef() ?? sourcePixelFormat.CreateDefaultColorProfile();
        try
        {
            PixelFormat destinationPixelFormat = formatCompatible
                ? sourcePixelFormat
                : sourcePixelFormat.GetInfoNoAddRef().SupportsTransparency ? PixelFormats.Bgra32 : PixelFormats.Bgr24;
            IColorProfile destinationProfile = destinationPixelFormat.CreateDefaultColorProfile();
            try
            {
                return iccSource.CreateColorTransformer(destinationProfile, ref destinationPixelFormat);
            }
            finally
            {
                destinationProfile?.Dispose();
            }
        }
        finally
        {
            sourceProfile?.Dispose();
        }
    }

    private static int GetDibStrideFromBitsPerPixel(int width, int bitsPerPixel)
    {
        // DWORD aligned stride
        // https://learn.microsoft.com/en-us/windows/win32/gdi/bitmap-scans-and-bitmap-buffers
        // > biWidth specifies the width of the bitmap, in pixels. For information about calculating the stride of the bitmap, see Remarks.

        checked
        {
            // Bits per row round up to 32-bit units, four bytes each; for example width 5 at 24
            // bpp gives 120 bits, 128 after rounding, so 16 bytes. The cast back to int throws on
            // overflow.
            return (int)((unchecked((long)width * bitsPerPixel) + 31) / 32 * 4);
        }
    }

    private static long GetDibSizeImage64FromBitsPerPixel(int width, int height, int bitsPerPixel)
    {
        int dwordAlignedStride = GetDibStrideFromBitsPerPixel(width, bitsPerPixel);
        // The product is taken as long so tall images cannot overflow int.
        return unchecked((long)height * dwordAlignedStride);
    }
}
