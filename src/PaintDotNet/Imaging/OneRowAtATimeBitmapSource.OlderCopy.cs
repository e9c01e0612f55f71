/*
 * Splits one rectangular pixel copy into a series of one-row copies from the wrapped source. Each
 * call gets a one-row rectangle, and its buffer is described as exactly one tightly packed row.
 * Between calls, the destination pointer advances by the caller's stride.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class OneRowAtATimeBitmapSource
        : BitmapSourceBase
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override unsafe void OnCopyPixels(
            void* buffer,
            int bufferStride,
            uint bufferSize,
            RectInt32 srcRect)
        {
            BitmapUtil.ValidateCopyPixels(this.Size, srcRect);

            var bitsPerPixel = this.bitsPerPixel;
            var width = (uint)srcRect.Width;
            // Bits per pixel are rounded up to whole bytes, so 24 bits gives 3 and 1 bit gives 1.
            var bytesPerPixel = (uint)(bitsPerPixel + 7) / 8u;
            // The checked multiplication throws on overflow instead of passing a wrapped row size.
            uint bufferStride2 = checked(width * bytesPerPixel);
            var pixels = (byte*)buffer;

            int srcY = srcRect.Top;

            for (int y = 0; y < srcRect.Height; ++y)
            {
                this.source.CopyPixels(
                    pixels,
                    (int)bufferStride2,
                    bufferStride2,
                    new RectInt32(srcRect.Left, srcY, srcRect.Width, 1));

                // Advancing by the caller's stride, not the packed row size, keeps any row padding
                // in the destination untouched.
                pixels += bufferStride;
                ++srcY;
            }
        }
    }
}
