/*
 * Exposes another renderer through a separate object, forwarding size and every render call
 * directly to the source with no buffering or offset change.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed class PassThruRenderer<TPixel>
        : IRenderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IRenderer<TPixel> source;

        public int Width => source.Width;

        public int Height => source.Height;

        public PassThruRenderer(IRenderer<TPixel> source)
        {
            this.source = source;
        }

        public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            source.Render(dst, renderOffset);
        }
    }
}
