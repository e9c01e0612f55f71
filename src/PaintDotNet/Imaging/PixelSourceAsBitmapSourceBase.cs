/*
 * Adapts a MagicScaler IPixelSource to BitmapSourceBase. The bitmap size is taken from the pixel
 * source's width and height at construction. Each copy request is passed straight to the pixel
 * source, which the adapter owns and disposes.
 */
using System;
using System.Drawing;
using PaintDotNet.Rendering;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging
{
    internal abstract partial class PixelSourceAsBitmapSourceBase : BitmapSourceBase
    {
        protected PixelSourceAsBitmapSourceBase(IPixelSource pixelSource, PixelFormat pixelFormat)
            : base(pixelFormat, new SizeInt32(pixelSource.Width, pixelSource.Height))
        {
            this.pixelSource = pixelSource;
        }

        protected override void Dispose(bool disposing)
        {
            // The pixel source is disposed and cleared only on explicit disposal, and only if it
            // implements IDisposable; the finalizer path leaves it untouched.
            if (disposing)
            {
                (this.pixelSource as IDisposable)?.Dispose();
                this.pixelSource = null;
            }

            base.Dispose(disposing);
        }

        protected override unsafe void OnCopyPixels(void* buffer, int bufferStride, uint bufferSize, RectInt32 srcRect)
        {
            // The buffer becomes a byte span of bufferSize bytes. The checked cast throws
            // OverflowException for sizes above int.MaxValue: for example, 3000000000 fails rather
            // than becoming a negative length.
            this.pixelSource.CopyPixels((Rectangle)srcRect, bufferStride, new Span<byte>(buffer, checked((int)bufferSize)));
        }
    }
}
