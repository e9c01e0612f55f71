/*
 * Allocates surface references of a given pixel type and size, with allocation options defaulting
 * to None.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal interface ISurfaceAllocator<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        ISurfaceRef<TPixel> Allocate(
            SizeInt32 size,
            BitmapAllocationOptions options = BitmapAllocationOptions.None);
    }
}
