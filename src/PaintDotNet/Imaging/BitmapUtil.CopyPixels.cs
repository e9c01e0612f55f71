/*
 * Copies a rectangle of a bitmap's pixels into a caller-owned raw buffer, and computes the minimum
 * buffer size such a copy needs. CopyPixelsImpl validates the arguments, rejects formats whose
 * pixels are not whole bytes, and checks that the buffer is large enough. It then locks the source
 * rect for reading and copies row by row, or in one block when both layouts are tightly packed.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging
{
    internal static partial class BitmapUtil
    {
        public static uint GetBufferSizeChecked(int width, int height, int stride, int bitsPerPixel)
        {
            // The last row only needs its own pixel bytes, rounded up to whole bytes, while every
            // earlier row needs a full stride. For example, width 10, height 3, stride 48 and 32
            // bpp give 2*48 + 40 = 136. The checked cast throws OverflowException if the result is
            // negative or above uint.MaxValue.
            return checked((uint)((height - 1L) * stride + (((long)width * bitsPerPixel + 7) / 8)));
        }

        public static uint GetBufferSizeChecked(int width, int height, int stride, in PixelFormat pixelFormat)
        {
            return GetBufferSizeChecked(width, height, stride, pixelFormat.GetBitsPerPixel());
        }

        public static uint GetBufferSizeChecked<TPixel>(int width, int height, int stride)
            where TPixel : unmanaged, IPixelInfo
        {
            return GetBufferSizeChecked(width, height, stride, new TPixel().BitsPerPixel);
        }

        public static unsafe void CopyPixelsImpl<TBitmap>(TBitmap srcBitmap, void* pBuffer, int bufferStride, uint bufferSize, RectInt32? srcRect)
            where TBitmap: class, IBitmap
        {
            // Both pointer and bitmap must be non-null, and the stride and size must be positive,
            // before any size arithmetic runs.
            Validate.Begin()
                    .IsNotNull(srcBitmap, nameof(srcBitmap))
                    .IsNotNull(pBuffer, nameof(pBuffer))
                    .IsPositive(bufferStride, nameof(bufferStride))
                    .IsPositive((long)bufferSize, nameof(bufferSize))
                    .Check();

            SizeInt32 srcBitmapSize = srcBitmap.Size;
            RectInt32 srcRect2 = srcRect ?? new RectInt32(Point2Int32.Zero, srcBitmapSize);

            // Empty or negative-size rects are rejected, so the size calculation below always sees
            // a height of at least 1.
            if (!srcRect2.HasPositiveArea)
            {
                PaintDotNet.ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(srcRect));
            }

            PixelFormat srcPixelFormat = srcBitmap.PixelFormat;
            if (!srcPixelFormat.TryGetBitsPerPixel(out int bitsPerPixel))
            {
                throw new UnsupportedPixelFormatException();
            }

            // Formats such as 1 or 4 bits per pixel are rejected because the row copy works in
            // whole bytes.
            if ((bitsPerPixel & 7) != 0) // we don't support non-multiple-of-8 bits per pixel
            {
                throw new UnsupportedPixelFormatException();
            }

            int bytesPerPixel = bitsPerPixel >> 3;
            int bytesPerScan = srcRect2.Width * bytesPerPixel;

            // Each destination row must hold at least one full row of pixels, for example 100
            // pixels at 4 bytes need a stride of 400 or more.
            if (bufferStride < bytesPerScan)
            {
                PaintDotNet.ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(bufferStride));
            }

            // The required size uses the destination stride, because that stride sets the buffer
            // layout.
            uint bitmapSizeInBytes = GetBufferSizeChecked(srcRect2.Width, srcRect2.Height, bufferStride, bitsPerPixel);
            if (bufferSize < bitmapSizeInBytes)
            {
                PaintDotNet.ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(bufferSize));
            }

            using IBitmapLock srcLock = srcBitmap.Lock(srcRect2, BitmapLockOptions.Read);

            int srcStride = srcLock.BufferStride;
            int dstStride = bufferStride;

            int rowByteCount = srcRect2.Width * bytesPerPixel;

            byte* src = (byte*)srcLock.Buffer;
            byte* dst = (byte*)pBuffer;

            // If both strides equal the packed row length, the rows are contiguous in both buffers
            // and one block copy replaces the loop.
            if (srcStride == dstStride && dstStride == rowByteCount)
            {
                ulong count = (ulong)rowByteCount * (ulong)srcRect2.Height;
                BufferUtil.Copy(dst, src, count);
            }
            else
            {
                ulong rowCount = (ulong)rowByteCount;

                // The loop runs once per row of the rect. The value of y is not used for
                // addressing, because the pointers start at the locked rect and advance by their
                // own strides.
                for (int y = srcRect2.Top; y < srcRect2.Bottom; ++y)
                {
                    BufferUtil.Copy(dst, src, rowCount);

                    src += srcStride;
                    dst += dstStride;
                }
            }
        }
    }
}
