/*
 * Converts an 8-bit-per-pixel indexed source into a packed indexed format with fewer bits per
 * pixel. CopyPixels checks the requested rectangle against the image bounds. OnCopyPixels then
 * reads the source one row at a time into a pooled byte array. It packs each row's indices into
 * the caller's buffer, with the earliest pixel in the highest bits. Size, resolution and palette
 * come from the wrapped source, which Dispose frees.
 */
using System;
using System.Buffers;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed unsafe class Indexed8ToNFormatConverter
    : BitmapSourceImpl
{
    private IBitmapSource? source;

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public sealed override PixelFormat PixelFormat { get; }
    public sealed override SizeInt32 Size => this.source!.Size;
    public sealed override Vector2Double Resolution => this.source!.Resolution;
    public IBitmapSource Source => this.source!;

    public sealed override IPalette? GetPalette() => this.source!.GetPalette();

    public sealed override void CopyPixels(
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

        // The source has one byte per pixel, so a row needs Width bytes; the pool may return a
        // larger array.
        byte[] srcLineBytes = ArrayPool<byte>.Shared.Rent(srcRect.Width);

        int destBitsPerPixel = this.PixelFormat.GetBitsPerPixel();
        int destPixelsPerByte = 8 / destBitsPerPixel;
        // This equals the bit width for 1, 2, 4 and 8 bits: 2 bpp gives 4 pixels per byte and a
        // shift step of 2.
        int destBitShift = 8 / destPixelsPerByte;

        fixed (byte* pSrcLineBytes = srcLineBytes)
        {
            for (int y = 0; y < srcRect.Height; ++y)
            {
                int scanY = y + srcRect.Top;

                // Each output row starts at its own stride offset; long arithmetic keeps y *
                // stride from overflowing int.
                byte* pDstPos = (byte*)pBuffer + ((long)y * bufferStride);

                // Reads a single source row whose stride and size both equal Width.
                this.source!.CopyPixels(
                    pSrcLineBytes,
                    srcRect.Width,
                    (uint)srcRect.Width,
                    new RectInt32(srcRect.Left, scanY, srcRect.Width, 1));

                byte* pSrcPos = pSrcLineBytes;
                byte* pSrcLineBytesEnd = pSrcPos + srcRect.Width;

                byte composedByte = 0;
                // Starting at the top slot puts the first pixel in the highest bits; at 2 bpp,
                // pixels use shifts 6, 4, 2, 0.
                int i = destPixelsPerByte - 1;

                while (pSrcPos < pSrcLineBytesEnd)
                {
                    byte lastComponent = *pSrcPos;

                    int shift = i * destBitShift;
                    composedByte |= (byte)(lastComponent << shift);

                    --i;
                    ++pSrcPos;

                    // A byte is flushed when it is full or the row ends, so a partial last byte
                    // keeps zeros in its unused low bits. For example, 5 pixels at 2 bpp write two
                    // bytes, and the second holds one pixel at shift 6.
                    if (i == -1 || pSrcPos == pSrcLineBytesEnd)
                    {
                        *pDstPos = composedByte;
                        ++pDstPos;

                        composedByte = 0;
                        i = destPixelsPerByte - 1;
                    }
                }
            }
        }

        ArrayPool<byte>.Shared.Return(srcLineBytes);
    }
}
