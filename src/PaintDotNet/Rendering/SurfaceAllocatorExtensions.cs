/*
 * Adds a width-and-height overload of Allocate, which packs the two values into a size and
 * forwards them with the options.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal static class SurfaceAllocatorExtensions
    {
        public static ISurfaceRef<TPixel> Allocate<TPixel>(
            this ISurfaceAllocator<TPixel> surfaceAllocator, 
            int width, 
            int height, 
            BitmapAllocationOptions options = BitmapAllocationOptions.None)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return surfaceAllocator.Allocate(new(width, height), options);
        }
    }
}
