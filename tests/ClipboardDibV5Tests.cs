/*
 * Checks the DIBv5 clipboard writer and the header reader against a pinned, hand-filled source.
 * CreateDibV5 calls back with a format ID and a total byte size. The test allocates that many
 * bytes and hands the fill delegate the buffer, then reads the result as a BITMAPV5HEADER followed
 * by the pixel rows. TryGetBitmapV5Info is given either the writer's output or a header built by
 * hand.
 */
using PaintDotNet;
using PaintDotNet.Gdi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using Xunit;

namespace Editor.Tests;

public class ClipboardDibV5Tests
{
    /// <summary>
    /// The DIBv5 that the clipboard copy writes (CF_DIBV5): a BITMAPV5HEADER with the masks of
    /// straight-alpha BGRA and an sRGB colour space, then the rows bottom-up and DWORD-padded;
    /// the header reader gives the format and size back.
    /// </summary>
    [Fact]
    public unsafe void DibV5WriterHeaderAndRows()
    {
        // Each byte is its index plus one, so row 0 holds 1 to 12 and row 1 holds 13 to 24, and
        // any reordering of rows shows.
        const int width = 3, height = 2, srcStride = width * 4;
        byte[] src = new byte[srcStride * height];
        for (int i = 0; i < src.Length; ++i)
        {
            src[i] = (byte)(i + 1);
        }

        fixed (byte* pSrc = src)
        {
            // The source wraps the raw pointer, and its using scope ends inside the fixed block,
            // before the array is unpinned.
            using var source = new UnsafeBitmapSource(PixelFormats.Bgra32, pSrc, new SizeInt32(width, height), srcStride, src.Length, null);

            Assert.True(DibV5Helpers.CanCreateDibV5(PixelFormats.Bgra32, source.Size));
            // A zero width is refused, so the writer never gets an empty image.
            Assert.False(DibV5Helpers.CanCreateDibV5(PixelFormats.Bgra32, new SizeInt32(0, 1)));
            Assert.False(DibV5Helpers.IsDibV5PixelFormat(PixelFormats.Indexed8));

            uint formatID = 0;
            byte[]? dib = null;
            // The writer chooses the size; the callback must allocate exactly that and pass the
            // buffer back through fill while it is pinned.
            DibV5Helpers.CreateDibV5(source, (id, size, fill) =>
            {
                formatID = id;
                dib = new byte[size];
                fixed (byte* pDib = dib)
                {
                    fill(new ExtentPtr<byte>(pDib, dib.Length));
                }
            });

            Assert.Equal(17u, formatID); // CF_DIBV5
            Assert.NotNull(dib);
            int headerSize = sizeof(BITMAPV5HEADER);
            // A row of 3 * 4 = 12 bytes is already a whole number of DWORDs, so the pixel part is
            // exactly 12 * 2 = 24 bytes with no padding.
            Assert.Equal(headerSize + srcStride * height, dib!.Length);

            fixed (byte* pDib = dib)
            {
                BITMAPV5HEADER header = *(BITMAPV5HEADER*)pDib;
                Assert.Equal((uint)headerSize, header.bV5Size);
                Assert.Equal(width, header.bV5Width);
                // A positive height marks the rows as stored bottom-up, which the row checks below
                // rely on.
                Assert.Equal(height, header.bV5Height);
                Assert.Equal(32, header.bV5BitCount);
                Assert.Equal((uint)3, header.bV5Compression); // BI_BITFIELDS
                Assert.Equal(0x00FF0000u, header.bV5RedMask);
                Assert.Equal(0x0000FF00u, header.bV5GreenMask);
                Assert.Equal(0x000000FFu, header.bV5BlueMask);
                Assert.Equal(0xFF000000u, header.bV5AlphaMask);
                Assert.Equal(0x73524742u, header.bV5CSType); // 'sRGB'
                Assert.Equal((uint)(srcStride * height), header.bV5SizeImage);

                Assert.True(DibV5Helpers.TryGetBitmapV5Info(new ExtentPtr<byte>(pDib, dib.Length), out SizeInt32 size, out PixelFormat format));
                Assert.Equal(new SizeInt32(width, height), size);
                Assert.Equal(PixelFormats.Bgra32, format);
            }

            // Bottom-up: the first stored row is the source's last.
            Assert.Equal(src.AsSpan(srcStride, srcStride).ToArray(), dib.AsSpan(headerSize, srcStride).ToArray());
            Assert.Equal(src.AsSpan(0, srcStride).ToArray(), dib.AsSpan(headerSize + srcStride, srcStride).ToArray());
        }
    }

    /// <summary>24 bpp rows are padded to whole DWORDs with zeros.</summary>
    [Fact]
    public unsafe void DibV5WriterPadsRows()
    {
        // One Bgr24 pixel is 3 bytes per row, which pads up to 4 in the DIB.
        const int width = 1, height = 2, srcStride = 3;
        byte[] src = [1, 2, 3, 4, 5, 6];

        fixed (byte* pSrc = src)
        {
            using var source = new UnsafeBitmapSource(PixelFormats.Bgr24, pSrc, new SizeInt32(width, height), srcStride, src.Length, null);

            byte[]? dib = null;
            DibV5Helpers.CreateDibV5(source, (id, size, fill) =>
            {
                // The buffer is pre-filled with 0xEE, so a padding byte left unwritten would show
                // instead of the expected 0.
                dib = Enumerable.Repeat((byte)0xEE, (int)size).ToArray();
                fixed (byte* pDib = dib)
                {
                    fill(new ExtentPtr<byte>(pDib, dib.Length));
                }
            }, allowParallelizedCopy: true);

            int headerSize = sizeof(BITMAPV5HEADER);
            Assert.Equal(headerSize + 4 * height, dib!.Length);
            // Source row 1 (4, 5, 6) comes first, then its zero pad, then row 0 (1, 2, 3) and its
            // pad.
            Assert.Equal(new byte[] { 4, 5, 6, 0, 1, 2, 3, 0 }, dib.AsSpan(headerSize).ToArray());
        }
    }

    /// <summary>A 24 bpp BI_BITFIELDS header is read as a 24-bit format.</summary>
    [Fact]
    public unsafe void DibV5Reader24BitBitfields()
    {
        // default leaves every other field zero, including the alpha mask. The reader gets only
        // the header bytes, with no pixel data after them.
        BITMAPV5HEADER header = default;
        header.bV5Size = (uint)sizeof(BITMAPV5HEADER);
        header.bV5Width = 4;
        header.bV5Height = 1;
        header.bV5BitCount = 24;
        header.bV5Compression = 3; // BI_BITFIELDS
        header.bV5RedMask = 0x00FF0000;
        header.bV5GreenMask = 0x0000FF00;
        header.bV5BlueMask = 0x000000FF;

        Assert.True(DibV5Helpers.TryGetBitmapV5Info(new ExtentPtr<byte>((byte*)&header, sizeof(BITMAPV5HEADER)), out _, out PixelFormat format));
        Assert.Equal(PixelFormats.Bgr24, format);
    }
}
