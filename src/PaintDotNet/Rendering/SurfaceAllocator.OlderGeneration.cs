/*
 * Generic allocator that creates a Surface<TPixel> of the requested size and passes the options
 * through. Unlike the single-instance allocators, its constructor is public, and options default
 * to None.
 */
using PaintDotNet.Imaging;
using PaintDotNet.MemoryManagement;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// A .NET surface allocator for <see cref="Surface{TPixel}"/>s.
    /// </summary>
    internal sealed class SurfaceAllocator<TPixel>
        : ISurfaceAllocator<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public SurfaceAllocator()
        {
        }

        public ISurfaceRef<TPixel> Allocate(SizeInt32 size, AllocationOptions options = AllocationOptions.None)
        {
            return new Surface<TPixel>(size, options);
        }
    }
}
