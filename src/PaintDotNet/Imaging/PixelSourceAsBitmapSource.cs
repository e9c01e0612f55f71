/*
 * Adapts a MagicScaler IPixelSource into a bitmap source with a given pixel format, sized from the
 * pixel source's width and height. Copy requests are forwarded with the rectangle converted to
 * System.Drawing.Rectangle and the raw buffer wrapped as a byte span. Dispose disposes the pixel
 * source if it is IDisposable, then drops the reference.
 */
using PaintDotNet.Rendering;
using PhotoSauce.MagicScaler;
using System;

namespace PaintDotNet.Imaging
{
    internal sealed partial class PixelSourceAsBitmapSource
        : BitmapSourceBase
    {
        public PixelSourceAsBitmapSource(IPixelSource pixelSource, PixelFormat pixelFormat)
            : base(in pixelFormat, new SizeInt32(pixelSource.Width, pixelSource.Height))
        {
            this.pixelSource = pixelSource;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                (this.pixelSource as IDisposable)?.Dispose();
                this.pixelSource = null!;
            }

            base.Dispose(disposing);
        }

        protected override unsafe void OnCopyPixels(
            void* buffer,
            int bufferStride,
            uint bufferSize,
            RectInt32 srcRect)
        {
            // The checked cast throws OverflowException when bufferSize exceeds int.MaxValue,
            // instead of creating a span with a truncated length.
            this.pixelSource.CopyPixels(
                (System.Drawing.Rectangle)srcRect,
                bufferStride,
                new Span<byte>(buffer, checked((int)bufferSize)));
        }
    }
}
