/*
 * Adapts an IBitmapSource to IRenderer, either for the same pixel type or for a second pixel type
 * with the same bytes per pixel. Each adapter takes its own reference to the source with
 * CreateRefT, reads the source size once, and releases the reference in Dispose. Width and Height
 * report that cached size.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;
using System.Drawing;

namespace PaintDotNet.Rendering
{
    internal sealed class BitmapSourceToRendererAdapter<TPixel>
        : RefTrackedObject,
          IRenderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IBitmapSource<TPixel> source;
        private readonly SizeInt32 size;

        public BitmapSourceToRendererAdapter(IBitmapSource<TPixel> source)
        {
            // Takes a separate reference, which Dispose releases.
            this.source = source.CreateRefT();
            // The size is read once, and Width and Height return this copy from then on.
            this.size = this.source.Size;
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public int Width => this.size.width;

        public int Height => this.size.height;
    }

    internal sealed class BitmapSourceToRendererAdapter<TPixelSrc, TPixelDst>
        : RefTrackedObject,
          IRenderer<TPixelDst>
        where TPixelSrc : unmanaged, INaturalPixelInfo
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        private IBitmapSource<TPixelSrc> source;
        private readonly SizeInt32 size;

        public BitmapSourceToRendererAdapter(IBitmapSource<TPixelSrc> source)
        {
            // Compares only the byte sizes, using default instances, so any two formats with equal
            // BytesPerPixel are accepted. A mismatch throws before any reference is taken.
            if (default(TPixelSrc).BytesPerPixel != default(TPixelDst).BytesPerPixel)
            {
                ExceptionUtil.ThrowArgumentException("BytesPerPixel for the pixel formats do not match");
            }

            this.source = source.CreateRefT();
            this.size = this.source.Size;
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public int Width => this.size.width;

        public int Height => this.size.height;
    }
}
