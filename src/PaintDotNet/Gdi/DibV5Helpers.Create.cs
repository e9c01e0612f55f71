using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Threading.Tasks;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Gdi;

internal static partial class DibV5Helpers
{
    /// <summary>
    /// Tells whether a BITMAPV5HEADER can describe pixels of this format as they are, with no
    /// conversion: the same formats <see cref="TryGetBitmapV5Info"/> reads back, but for the
    /// indexed ones (the writer carries no palette).
    /// </summary>
    public static bool IsDibV5PixelFormat(PixelFormat pixelFormat)
    {
        return pixelFormat == PixelFormats.Bgra32
            || pixelFormat == PixelFormats.Pbgra32
            || pixelFormat == PixelFormats.Bgr32
            || pixelFormat == PixelFormats.Rgba32
            || pixelFormat == PixelFormats.Rgb32
            || pixelFormat == PixelFormats.Bgr24
            || pixelFormat == PixelFormats.Bgr16_555
            || pixelFormat == PixelFormats.Bgr16_565;
    }

    /// <summary>
    /// Tells whether <see cref="CreateDibV5"/> can write a bitmap of this format and size: the
    /// format must be a DIBv5 one, the size non-empty, and the header plus the padded rows must
    /// fit in one buffer.
    /// </summary>
    public static unsafe bool CanCreateDibV5(PixelFormat pixelFormat, SizeInt32 size)
    {
        if (!IsDibV5PixelFormat(pixelFormat) || size.Width <= 0 || size.Height <= 0)
        {
            return false;
        }

        long pixelsSize = GetDibSizeImage64FromBitsPerPixel(size.Width, size.Height, pixelFormat.GetBitsPerPixel());
        return pixelsSize <= uint.MaxValue && sizeof(BITMAPV5HEADER) + pixelsSize <= int.MaxValue;
    }

    /// <summary>
    /// Writes the source as a packed DIB with a BITMAPV5HEADER (the clipboard's CF_DIBV5): the
    /// header, whose masks sit in the header itself, then the pixel rows bottom-up, each padded
    /// to whole DWORDs. The pixels are taken as sRGB, as <see cref="ConvertToDibV5CompatibleFormat"/>
    /// leaves them. <paramref name="addData"/> gets the format ID, the total byte count and a
    /// callback that fills a buffer of that many bytes; it may call it whenever the data is
    /// wanted, so the source must stay alive until then.
    /// </summary>
    public static unsafe void CreateDibV5(
        IBitmapSource source,
        Action<uint, nint, Action<ExtentPtr<byte>>> addData,
        bool allowParallelizedCopy = false)
    {
        PixelFormat pixelFormat = source.PixelFormat;
        SizeInt32 size = source.Size;
        if (!CanCreateDibV5(pixelFormat, size))
        {
            throw new ArgumentException($"can't create a DIBv5 of format {pixelFormat} and size {size}", nameof(source));
        }

        int bitsPerPixel = pixelFormat.GetBitsPerPixel();
        int stride = GetDibStrideFromBitsPerPixel(size.Width, bitsPerPixel);
        long pixelsSize = GetDibSizeImage64FromBitsPerPixel(size.Width, size.Height, bitsPerPixel);
        nint dataSize = checked((nint)(sizeof(BITMAPV5HEADER) + pixelsSize));

        addData(
            CF_DIBV5,
            dataSize,
            data =>
            {
                if (data.Length < dataSize)
                {
                    throw new PaintDotNet.Interop.InsufficientBufferException();
                }

                ref BITMAPV5HEADER header = ref data.Cast<BITMAPV5HEADER>()[0];
                header = CreateBitmapV5Header(pixelFormat, size, (uint)pixelsSize);

                ExtentPtr<byte> pixels = data.Slice(sizeof(BITMAPV5HEADER), checked((nint)pixelsSize));
                CopyRowsBottomUp(source, pixels, stride, allowParallelizedCopy);
            });
    }

    private static unsafe BITMAPV5HEADER CreateBitmapV5Header(PixelFormat pixelFormat, SizeInt32 size, uint pixelsSize)
    {
        BITMAPV5HEADER header = default;
        header.bV5Size = (uint)sizeof(BITMAPV5HEADER);
        header.bV5Width = size.Width;
        header.bV5Height = size.Height; // positive: bottom-up rows
        header.bV5Planes = 1;
        header.bV5BitCount = (ushort)pixelFormat.GetBitsPerPixel();
        header.bV5SizeImage = pixelsSize;
        header.bV5CSType = LCS_sRGB;
        header.bV5Intent = LCS_GM_IMAGES;

        if (pixelFormat == PixelFormats.Bgra32 || pixelFormat == PixelFormats.Bgr32)
        {
            header.bV5Compression = BI_BITFIELDS;
            header.bV5RedMask = 0x00FF0000;
            header.bV5GreenMask = 0x0000FF00;
            header.bV5BlueMask = 0x000000FF;
            header.bV5AlphaMask = pixelFormat == PixelFormats.Bgra32 ? 0xFF000000 : 0;
        }
        else if (pixelFormat == PixelFormats.Rgba32 || pixelFormat == PixelFormats.Rgb32)
        {
            header.bV5Compression = BI_BITFIELDS;
            header.bV5RedMask = 0x000000FF;
            header.bV5GreenMask = 0x0000FF00;
            header.bV5BlueMask = 0x00FF0000;
            header.bV5AlphaMask = pixelFormat == PixelFormats.Rgba32 ? 0xFF000000 : 0;
        }
        else if (pixelFormat == PixelFormats.Pbgra32)
        {
            // Premultiplied pixels are marked by BI_RGB with a full alpha mask, which is how
            // TryGetBitmapV5Info tells them apart from Bgr32.
            header.bV5Compression = BI_RGB;
            header.bV5AlphaMask = 0xFF000000;
        }
        else if (pixelFormat == PixelFormats.Bgr24)
        {
            header.bV5Compression = BI_RGB;
        }
        else if (pixelFormat == PixelFormats.Bgr16_555)
        {
            header.bV5Compression = BI_BITFIELDS;
            header.bV5RedMask = 0x7C00;
            header.bV5GreenMask = 0x03E0;
            header.bV5BlueMask = 0x001F;
        }
        else if (pixelFormat == PixelFormats.Bgr16_565)
        {
            header.bV5Compression = BI_BITFIELDS;
            header.bV5RedMask = 0xF800;
            header.bV5GreenMask = 0x07E0;
            header.bV5BlueMask = 0x001F;
        }
        else
        {
            throw new ArgumentException($"{pixelFormat} is not a DIBv5 pixel format", nameof(pixelFormat));
        }

        return header;
    }

    /// <summary>
    /// Row y of the source goes to the stored row Height - 1 - y; the padding at the end of each
    /// row is zeroed.
    /// </summary>
    private static unsafe void CopyRowsBottomUp(IBitmapSource source, ExtentPtr<byte> pixels, int stride, bool allowParallelizedCopy)
    {
        SizeInt32 size = source.Size;
        byte* pPixels = pixels.Ptr;

        void CopyRow(int y)
        {
            byte* pRow = pPixels + (nint)(size.Height - 1 - y) * stride;
            new ExtentPtr<byte>(pRow, stride).Clear();
            source.CopyPixels(pRow, stride, (uint)stride, new RectInt32(0, y, size.Width, 1));
        }

        if (allowParallelizedCopy)
        {
            Parallel.For(0, size.Height, CopyRow);
        }
        else
        {
            for (int y = 0; y < size.Height; ++y)
            {
                CopyRow(y);
            }
        }
    }
}
