/*
 * Expands a packed 1-, 2- or 4-bit indexed source into Indexed8, one byte per pixel. CopyPixels
 * checks the rectangle against the image bounds. OnCopyPixels reads each packed source row into a
 * pooled array. It then unpacks the indices highest bits first into the caller's buffer. Size,
 * resolution and palette pass through from the wrapped source, which Dispose frees.
 */
using System;
using System.Buffers;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed unsafe class IndexedNTo8FormatConverter
    : BitmapSourceImpl
{
    private IBitmapSource? source;

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public override PixelFormat PixelFormat => PixelFormats.Indexed8;
    public override SizeInt32 Size => this.source!.Size;
    public override Vector2Double Resolution => this.source!.Resolution;
    public IBitmapSource Source => this.source!;

    public override IPalette? GetPalette() => this.source!.GetPalette();

    public override void CopyPixels(
        void* buffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect)
    {
        var boundsRect = new RectInt32(Point2Int32.Zero, this.Size);
        // A null rectangle means the whole image.
        var inputRect = srcRect ?? boundsRect;

        if (!boundsRect.Contains(inputRect))
        {
            throw new ArgumentException($"{nameof(srcRect)} ({inputRect}) is out of bounds ({boundsRect})");
        }

        this.OnCopyPixels(buffer, bufferStride, bufferSize, inputRect);
    }

    private void OnCopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        RectInt32 srcRect)
    {
        nuint minBufferSize = BitmapUtil.GetBufferSize(
            srcRect.Width,
            srcRect.Height,
            bufferStride,
            this.PixelFormat);

        if (bufferSize < minBufferSize)
        {
            throw new ArgumentException("bufferSize is too small");
        }

        int srcBitsPerPixel = this.source!.PixelFormat.GetBitsPerPixel();
        // This is the byte count of one packed row, rounded up: 5 pixels at 2 bpp is 10 bits, and
        // (10 + 7) >> 3 = 2 bytes. The checked cast throws if the count exceeds int.
        int srcLineBytesCount = checked((int)((((long)srcRect.Width * srcBitsPerPixel) + 7) >> 3));
        byte[] srcLineBytes = ArrayPool<byte>.Shared.Rent(srcLineBytesCount);
        int srcPixelsPerByte = 8 / srcBitsPerPixel;
        // This is the mask for one index in the low bits, for example 0b11 at 2 bpp.
        int srcBitMask = (1 << srcBitsPerPixel) - 1;

        fixed (byte* pSrcLineBytes = srcLineBytes)
        {
            for (int y = 0; y < srcRect.Height; ++y)
            {
                int scanY = y + srcRect.Top;

                byte* pDstPos = (byte*)pBuffer + ((long)y * bufferStride);

                // Reads one packed row whose stride and size both equal the packed byte count.
                this.source.CopyPixels(
                    pSrcLineBytes,
                    srcLineBytesCount,
                    (uint)srcLineBytesCount,
                    new RectInt32(srcRect.Left, scanY, srcRect.Width, 1));

                byte* pSrcPos = pSrcLineBytes;
                byte srcComps = 0;
                // Starting i at the per-byte count forces the first source byte to load on the
                // first pixel.
                int i = srcPixelsPerByte;

                for (int x = 0; x < srcRect.Width; ++x)
                {
                    if (i == srcPixelsPerByte)
                    {
                        srcComps = *pSrcPos;
                        ++pSrcPos;
                        i = 0;
                    }

                    // Earlier pixels sit in higher bits: at 2 bpp, i = 0 to 3 gives shifts 6, 4,
                    // 2, 0.
                    int shift = ((srcPixelsPerByte - 1 - i) * srcBitsPerPixel);
                    *pDstPos = (byte)((srcComps >> shift) & srcBitMask);
                    ++pDstPos;

                    ++i;
                }
            }
        }

        ArrayPool<byte>.Shared.Return(srcLineBytes);
    }
}
