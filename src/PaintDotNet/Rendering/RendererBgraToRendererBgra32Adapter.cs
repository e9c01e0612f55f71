/*
 * Lets a ColorBgra renderer draw into a ColorBgra32 surface by wrapping the destination's memory
 * as a SharedSurface<ColorBgra> with the same address, size and stride, so the source renders
 * directly into the destination's pixels.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Rendering
{
    public sealed class RendererBgraToRendererBgra32Adapter
        : IRenderer<ColorBgra32>, IDisposable
    {
        private IRenderer<ColorBgra> source;

        public int Width => this.source.Width;

        public int Height => this.source.Height;

        public void Render(ISurface<ColorBgra32> dst, Point2Int32 renderOffset)
        {
            using (SharedSurface<ColorBgra> sharedDst = new SharedSurface<ColorBgra>(dst.Scan0, dst.Width, dst.Height, dst.Stride))
            {
                source.Render(sharedDst, renderOffset);
            }
        }

        public RendererBgraToRendererBgra32Adapter(IRenderer<ColorBgra> source)
        {
            Validate.Begin().IsNotNull(source, nameof(source)).Check();
            this.source = source;
        }

        #region IDisposable
        public void Dispose()
        {
            // Dispose only drops the reference to the source; it does not dispose the source.
            this.source = null;
        }
        #endregion
    }
}
