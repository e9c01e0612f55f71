/*
 * Wraps a caller-owned raw pixel buffer as a bitmap source. The constructor checks the stride and
 * buffer size once and stores a base pointer, the absolute stride, the length and an upside-down
 * flag. OnCopyPixels reads that stored state to copy any rectangle inside the image into a
 * destination buffer. It copies row by row, mapping rows for a negative stride and bit-shifting
 * for formats narrower than one byte.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging
{
    internal unsafe sealed partial class UnsafeBitmapSource
        : BitmapSourceBase
    {
        public UnsafeBitmapSource(
            in PixelFormat format,
            void* pBuffer,
            SizeInt32 size,
            int stride,
            nint bufferSize,
            IPalette? palette)
            : base(format, size, palette)
        {
            Validate.Begin()
                .IsNotNull(pBuffer, nameof(pBuffer))
                .IsNotZero((nint)stride, nameof(stride))
                .Check();

            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(bufferSize));
            }

            int bitsPerPixel = format.GetBitsPerPixel();

            // Bytes one row needs, rounded up to whole bytes. For example, width 10 at 1 bit per
            // pixel gives (10+7)/8 = 2, and width 3 at 24 bits gives (72+7)/8 = 9.
            int strideNeeded = checked((int)((((long)size.Width * bitsPerPixel) + 7) / 8));
            int absStride = Math.Abs(stride);

            if (absStride < strideNeeded)
            {
                throw new ArgumentOutOfRangeException(nameof(stride));
            }

            // The minimum buffer size is computed from the absolute stride, so top-down and
            // bottom-up layouts face the same size check.
            nint minBufferSize = checked((nint)BitmapUtil.GetBufferSize(size, absStride, format));

            if (bufferSize < minBufferSize)
            {
                throw new PaintDotNet.Interop.InsufficientBufferException($"{nameof(bufferSize)} ({bufferSize}) is insufficient for {nameof(size)} ({size}) and {nameof(stride)} ({stride}); required: {minBufferSize}");
            }

            // A negative stride marks a bottom-up layout where pBuffer is the top row and each
            // later row sits at a lower address.
            this.isUpsideDown = stride < 0;
            // Moves back to the lowest-addressed row. For example, height 4 and stride -100 give
            // pBuffer-300, so every row offset from here is non-negative.
            this.pSourceBuffer = isUpsideDown
                ? ((byte*)pBuffer) + ((size.Height - 1) * (nint)stride)
                : (byte*)pBuffer;
            this.sourceBufferLength = bufferSize;
            this.sourceStride = absStride;
        }

        protected override void OnCopyPixels(
            void* pDstBuffer,
            int dstBufferStride,
            uint dstBufferSize,
            RectInt32 srcRect)
        {
            // The requested rectangle must lie entirely inside the image, so the row and column
            // offsets below cannot go negative.
            var srcBounds = new RectInt32(Point2Int32.Zero, Size);

            if (!srcBounds.Contains(srcRect))
            {
                throw new ArgumentOutOfRangeException(nameof(srcRect), $"{nameof(srcRect)} ({srcRect}) is outside of the source bounds ({srcBounds})");
            }

            // The required destination size uses the destination's own stride, which may differ
            // from the source stride.
            nuint copyDstBufferSize = BitmapUtil.GetBufferSize(srcRect.Size, dstBufferStride, PixelFormat);
            if (dstBufferSize < copyDstBufferSize)
            {
                throw new PaintDotNet.Interop.InsufficientBufferException();
            }

            ExtentPtr<byte> srcBuffer = new(pSourceBuffer, sourceBufferLength);
            ExtentPtr<byte> dstBuffer = new((byte*)pDstBuffer, dstBufferSize);
            int bitsPerPixel = PixelFormat.GetBitsPerPixel();

            // For whole-byte pixels, each row is one contiguous byte copy starting at X times the
            // bytes per pixel.
            if (bitsPerPixel >= 8)
            {
                // Copy row-by-row since we might be copying to a larger/smaller stride
                int bytesPerPixel = bitsPerPixel >> 3;
                int srcXBytesOffset = checked(srcRect.X * bytesPerPixel);
                int widthBytes = checked(srcRect.Width * bytesPerPixel);

                for (int y = 0; y < srcRect.Height; ++y)
                {
                    int rowIndex = srcRect.Y + y;
                    // Maps a logical row to its memory row. With height 4 and upside-down storage,
                    // row 0 reads at 3 × stride from the lowest address, which is pBuffer itself.
                    int rowIndexFlipped = isUpsideDown
                        ? Size.Height - 1 - rowIndex
                        : rowIndex;
                    ExtentPtr<byte> srcRow = srcBuffer.Slice(checked((nint)rowIndexFlipped * sourceStride));
                    ExtentPtr<byte> srcRowX = srcRow.Slice(srcXBytesOffset, widthBytes);
                    ExtentPtr<byte> dstRow = dstBuffer.Slice(checked((nint)y * dstBufferStride), widthBytes);
                    srcRowX.CopyTo(dstRow);
                }
            }
            else
            {
                // Copy at a bit level. It's always assumed that the pDstBuffer has adequate trailing padding, so
                // we won't write bits that we aren't supposed to. They should just get overwritten anyway by the
                // render code.
                long copyWidthBits = srcRect.Width * (long)bitsPerPixel;
                // Worked case at 1 bit per pixel with X=3 and Width=10: 2 destination bytes,
                // source byte offset 0, bit offset 3, and (10+3+7)>>3 = 2 source bytes.
                int copyWidthBytes = checked((int)((copyWidthBits + 7) >> 3));
                long srcXBits = srcRect.X * (long)bitsPerPixel;
                int srcXBytesOffset = checked((int)(srcXBits >> 3));
                // This is the pixel's bit position inside its first source byte; when it is 0, the
                // row can be copied byte for byte.
                int srcBitsInFirstByteOffset = (int)(srcXBits & 0b111);
                int srcCopyBytesWide = checked((int)((copyWidthBits + srcBitsInFirstByteOffset + 7) >> 3));

                for (int y = 0; y < srcRect.Height; ++y)
                {
                    int rowIndex = srcRect.Y + y;
                    int rowIndexFlipped = isUpsideDown
                        ? Size.Height - 1 - rowIndex
                        : rowIndex;
                    ExtentPtr<byte> srcRow = srcBuffer.Slice(checked((nint)rowIndexFlipped * sourceStride));
                    ExtentPtr<byte> srcRowX = srcRow.Slice(srcXBytesOffset, srcCopyBytesWide);
                    ExtentPtr<byte> dstRow = dstBuffer.Slice(checked((nint)y * dstBufferStride), copyWidthBytes);

                    if (srcBitsInFirstByteOffset == 0)
                    {
                        srcRowX.CopyTo(dstRow);
                    }
                    else
                    {
                        // Bits are taken most-significant first. Each output byte is the current
                        // byte shifted left, joined with the top bits of the next byte; with
                        // offset 3 that is s0<<3 | s1>>5, and the byte cast drops the overflow.
                        int shl = srcBitsInFirstByteOffset;
                        int shr = 8 - srcBitsInFirstByteOffset;

                        for (nint i = 0; i < copyWidthBytes; ++i)
                        {
                            byte s0 = srcRowX[i];
                            // Past the last source byte in the slice a zero is used, so the read
                            // never goes beyond srcCopyBytesWide.
                            byte s1 = (i + 1) < srcCopyBytesWide ? srcRowX[i + 1] : (byte)0;
                            dstRow[i] = (byte)((s0 << shl) | (s1 >> shr));
                        }
                    }
                }
            }
        }
    }
}
