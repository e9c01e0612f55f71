using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects
{
    public static partial class BitmapEffectRendererExtensions
    {
        /// <summary>
        /// Renders into the region, in TPixel's pixel format; the render rect starts at
        /// renderOffset and has the region's size.
        /// </summary>
        public static unsafe void Render<TPixel>(
            this IBitmapEffectRenderer renderer,
            RegionPtr<TPixel> buffer,
            Point2Int32 renderOffset)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(renderer);
            renderer.Render(buffer.Ptr, buffer.Stride, buffer.BufferSize, default(TPixel).PixelFormat, new RectInt32(renderOffset, buffer.Size));
        }
    }
}
