/*
 * Render overloads that take a locked bitmap and pull the raw pointer, stride, size and format
 * from it. The render rectangle starts at renderOffset and has the lock's size.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects
{
    public static partial class BitmapEffectRendererExtensions
    {
        public static void Render<TPixel>(
            this IBitmapEffectRenderer renderer,
            IBitmapLock<TPixel> buffer,
            Point2Int32 renderOffset)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            renderer.Render(buffer.AsRegionPtr(), renderOffset);
        }

        public static unsafe void Render(
            this IBitmapEffectRenderer renderer,
            IBitmapLock buffer,
            Point2Int32 renderOffset)
        {
            Validate.Begin().IsNotNull(renderer).IsNotNull(buffer).Check();
            // Throws OverflowException if BufferSize does not fit in nint. Example: a 100x50 lock
            // at offset (200,300) renders the rectangle (200,300,100,50).
            renderer.Render(buffer.Buffer, buffer.BufferStride, checked((nint)buffer.BufferSize), buffer.PixelFormat, new(renderOffset, buffer.Size));
        }
    }
}
