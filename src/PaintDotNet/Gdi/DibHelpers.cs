/*
 * Reads device-independent bitmaps held in raw byte extents and copies their pixels into a BGRA
 * destination region. Two formats are handled: a BITMAPINFO with bit-field masks, and a
 * BITMAPV5HEADER. For each format, a Try...Info method reads only the header to report the size,
 * so the caller can size the destination, and a TryCopy method checks the lengths and copies the
 * pixels. Each method returns false when the buffer is shorter than its header or the header
 * describes anything other than the accepted bit depths with BI_BITFIELDS. Copies are limited to
 * the overlap of source and destination, and bottom-up rows are flipped so that destination row 0
 * is the image's top row.
 */
using System;
using System.Drawing;
using Bitmap = System.Drawing.Bitmap;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using System.Drawing.Imaging;
using TerraFX.Interop.Windows;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Gdi;

internal static class DibHelpers
{
    internal static unsafe bool TryGetBitmapInfoSize(
        ExtentPtr<byte> bitmapInfo,
        out SizeInt32 bitmapSize)
    {
        // The header may only be read through the pointer once the extent is at least one
        // BITMAPINFO long.
        if (bitmapInfo.Length < sizeof(BITMAPINFO))
        {
            bitmapSize = SizeInt32.Zero;
            return false;
        }

        BITMAPINFO* pBitmapInfo = (BITMAPINFO*)bitmapInfo.Ptr;

        // Only 16 or 32 bits per pixel with BI_BITFIELDS is accepted; the height is made positive
        // because its sign only encodes row order.
        if ((pBitmapInfo->bmiHeader.biBitCount == 16 || pBitmapInfo->bmiHeader.biBitCount == 32) &&
            pBitmapInfo->bmiHeader.biCompression == BI.BI_BITFIELDS)
        {
            int width = pBitmapInfo->bmiHeader.biWidth;
            int height = Math.Abs(pBitmapInfo->bmiHeader.biHeight);
            bitmapSize = new SizeInt32(width, height);
            return true;
        }
        else
        {
            bitmapSize = SizeInt32.Zero;
            return false;
        }
    }

    internal static unsafe bool TryCopyFromBitmapInfo(
        ExtentPtr<byte> srcBitmapInfo,
        RegionPtr<ColorBgra32> dstRegion)
    {
        if (srcBitmapInfo.Length < sizeof(BITMAPINFO))
        {
            return false;
        }

        BITMAPINFO* pBitmapInfo = (BITMAPINFO*)srcBitmapInfo.Ptr;
        if ((pBitmapInfo->bmiHeader.biBitCount == 16 || pBitmapInfo->bmiHeader.biBitCount == 32) &&
            pBitmapInfo->bmiHeader.biCompression == BI.BI_BITFIELDS)
        {
            int width = pBitmapInfo->bmiHeader.biWidth;
            // A negative width would make the stride and row math below meaningless, so it is
            // rejected here, unlike in TryGetBitmapInfoSize.
            if (width < 0)
            {
                return false;
            }

            int height = Math.Abs(pBitmapInfo->bmiHeader.biHeight);
            bool isTopDown = pBitmapInfo->bmiHeader.biHeight < 0;

            // Clamping lets a destination of a different size receive only the overlapping area;
            // for example, a 100x50 bitmap copied into an 80x80 region copies 80x50 and leaves the
            // other destination pixels untouched.
            int copyWidth = Math.Min(dstRegion.Width, width);
            int copyHeight = Math.Min(dstRegion.Height, height);

            // With BI_BITFIELDS, three DWORD colour masks follow the header, so the pixel data
            // begins 12 bytes after biSize.
            const int maskLength = 3 * sizeof(uint);

            // Rows are padded to a 32-bit boundary, computed in long so width times bit count
            // cannot overflow; for example, width 3 at 16 bpp is 48 bits, which rounds up to 64
            // bits, an 8-byte stride.
            long srcStride = ((width * (long)pBitmapInfo->bmiHeader.biBitCount) + 31) & ~31;
            srcStride /= 8;

            if (srcStride > int.MaxValue)
            {
                return false;
            }

            long bitmapSize = srcStride * height;

            // The extent must hold the header, the masks and every padded row; for example, a 3x2
            // 16 bpp image with a 40-byte header needs 40 + 12 + 16 = 68 bytes.
            if (srcBitmapInfo.Length < pBitmapInfo->bmiHeader.biSize + maskLength + bitmapSize)
            {
                return false;
            }

            byte* pBitmapData = ((byte*)pBitmapInfo + maskLength) + pBitmapInfo->bmiHeader.biSize;

            // For 16 bpp, the destination memory is wrapped in a GDI+ Bitmap without copying, so
            // GDI decodes the bit fields while drawing straight into dstRegion.
            if (pBitmapInfo->bmiHeader.biBitCount == 16)
            {
                using Bitmap srcBitmapWrapper = new(
                    dstRegion.Width,
                    dstRegion.Height,
                    dstRegion.Stride,
                    PixelFormat.Format32bppArgb,
                    (nint)dstRegion.Ptr);

                using Graphics g = Graphics.FromImage(srcBitmapWrapper);
                IntPtr hdc = IntPtr.Zero;

                try
                {
                    hdc = g.GetHdc();
                    // The header's height sign already tells StretchDIBits whether rows are top-down.
                    int lr = StretchDIBits(
                        (HDC)hdc,
                        0,
                        0,
                        copyWidth,
                        copyHeight,
                        0,
                        0,
                        copyWidth,
                        copyHeight,
                        pBitmapData,
                        pBitmapInfo,
                        DIB.DIB_RGB_COLORS,
                        SRCCOPY);

                    // StretchDIBits returns the number of scan lines copied, so zero means
                    // failure; returning here still runs the finally block.
                    if (lr == 0)
                    {
                        return false;
                    }
                }
                finally
                {
                    // The HDC is released before the using declarations dispose the Graphics and
                    // Bitmap at the end of the block; the check skips the release if GetHdc threw.
                    if (hdc != IntPtr.Zero)
                    {
                        g.ReleaseHdc(hdc);
                        hdc = IntPtr.Zero;
                    }
                }
            }
            else
            {
                // For 32 bpp we need to be entirely self-contained because if we let GDI
                // StretchDIBits() ourselves, GDI will premultiply alpha on us.
                RegionPtr<ColorBgra32> srcRegion = new(
                    (ColorBgra32*)pBitmapData,
                    size: new SizeInt32(width, height),
                    stride: (int)srcStride);

                // Pixel bytes are copied unchanged; a bottom-up source is read from its last row
                // first, so with height 4, destination row 0 takes source row 3.
                for (int y = 0; y < copyHeight; ++y)
                {
                    ExtentPtr<ColorBgra32> dstRow = dstRegion.Rows[y];
                    int srcRowIndex = isTopDown ? y : (height - y) - 1;
                    ExtentPtr<ColorBgra32> srcRow = srcRegion.Rows[srcRowIndex];
                    srcRow.Slice(0, copyWidth).CopyTo(dstRow);
                }
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    internal static unsafe bool TryGetBitmapV5Info(
        ExtentPtr<byte> bitmapV5,
        out SizeInt32 bitmapSize,
        out bool hasAlpha)
    {
        if (bitmapV5.Length < sizeof(BITMAPV5HEADER))
        {
            bitmapSize = SizeInt32.Zero;
            hasAlpha = false;
            return false;
        }

        BITMAPV5HEADER* pBitmapV5 = (BITMAPV5HEADER*)bitmapV5.Ptr;
        // Only 32 bpp with BI_BITFIELDS is accepted; hasAlpha is true only when the alpha mask is
        // exactly the top byte of each pixel.
        if (pBitmapV5->bV5BitCount == 32 && pBitmapV5->bV5Compression == BI.BI_BITFIELDS)
        {
            int width = pBitmapV5->bV5Width;
            int height = Math.Abs(pBitmapV5->bV5Height);
            bitmapSize = new SizeInt32(width, height);
            hasAlpha = pBitmapV5->bV5AlphaMask == 0xff000000;
            return true;
        }
        else
        {
            bitmapSize = SizeInt32.Zero;
            hasAlpha = false;
            return false;
        }
    }

    internal static unsafe bool TryCopyFromBitmapV5(
        ExtentPtr<byte> srcBitmapV5Data,
        RegionPtr<ColorBgra32> dstRegion,
        out bool hasAlpha)
    {
        if (srcBitmapV5Data.Length < sizeof(BITMAPV5HEADER))
        {
            hasAlpha = false;
            return false;
        }

        BITMAPV5HEADER* pBitmapV5 = (BITMAPV5HEADER*)srcBitmapV5Data.Ptr;
        if (pBitmapV5->bV5BitCount == 32 && pBitmapV5->bV5Compression == BI.BI_BITFIELDS)
        {
            hasAlpha = pBitmapV5->bV5AlphaMask == 0xff000000;
            // isRgba holds when red is in the low byte and blue in the third byte, which is memory
            // order R, G, B, A; the green mask is not checked.
            bool isRgba = pBitmapV5->bV5BlueMask == 0x00ff0000 && pBitmapV5->bV5RedMask == 0x000000ff;
            int width = pBitmapV5->bV5Width;
            if (width < 0)
            {
                // hasAlpha was already set above, so it is reset here and every false return
                // reports no alpha.
                hasAlpha = false;
                return false;
            }

            int height = Math.Abs(pBitmapV5->bV5Height);
            bool isTopDown = pBitmapV5->bV5Height < 0;

            int copyWidth = Math.Min(dstRegion.Width, width);
            int copyHeight = Math.Min(dstRegion.Height, height);

            // Width * Height * BytesPerPixel
            long expectedBitmapSize = width * (long)height * 4;
            // Usually the pixel data starts right after the header, but some producers (e.g. Adobe Illustrator's clipboard
            // data) put an extra 12 bytes in between, which is the size of three uints: the red, green and blue masks.

            long bitmapDataOffset;
            // The bytes left after the header are compared with the expected pixel size to choose
            // the data offset; for example, a 10x5 image needs 200 bytes, so 200 left over means
            // the data follows the header and 212 means 12 mask bytes come first.
            long sizeDifference = srcBitmapV5Data.Length - pBitmapV5->bV5Size;
            if (sizeDifference == expectedBitmapSize)
            {
                bitmapDataOffset = pBitmapV5->bV5Size;
            }
            else if (sizeDifference == expectedBitmapSize + sizeof(uint) * 3)
            {
                bitmapDataOffset = pBitmapV5->bV5Size + (sizeof(uint) * 3);
            }
            else
            {
                // Who knows what's going on, default to just the struct's size.
                bitmapDataOffset = pBitmapV5->bV5Size;
            }

            // This check also covers the fallback offset, so a buffer too short for width*height*4
            // bytes after that offset is rejected before any pixel pointer is formed.
            if (srcBitmapV5Data.Length < bitmapDataOffset + expectedBitmapSize)
            {
                hasAlpha = false;
                return false;
            }

            byte* pBitmapData = srcBitmapV5Data.Ptr + bitmapDataOffset;

            // At 32 bpp every row is already a multiple of four bytes, so the stride is width * 4
            // with no padding.
            int stride = (int)(width * (long)pBitmapV5->bV5BitCount / 8);
            RegionPtr<ColorBgra32> srcRegion = new(
                (ColorBgra32*)pBitmapData,
                width: width,
                height: height,
                stride: stride);

            // Rows are flipped for bottom-up sources as in TryCopyFromBitmapInfo, and only the
            // clamped copyWidth pixels of each row are swizzled or copied.
            for (int y = 0; y < copyHeight; ++y)
            {
                ExtentPtr<ColorBgra32> dstRow = dstRegion.Rows[y];
                int srcRowIndex = isTopDown ? y : (height - y) - 1;
                ExtentPtr<ColorBgra32> srcRow = srcRegion.Rows[srcRowIndex];

                if (isRgba)
                {
                    // RGBA, add a swizzle
                    PixelKernels.ConvertRgba32ToBgra32Extent(dstRow.Slice(0, copyWidth), srcRow.Slice(0, copyWidth).Cast<ColorRgba32>());
                }
                else
                {
                    // BGRA, which is the required format by WIC, so just copy it verbatim
                    srcRow.Slice(0, copyWidth).CopyTo(dstRow);
                }
            }

            return true;
        }
        else
        {
            hasAlpha = false;
            return false;
        }
    }
}
