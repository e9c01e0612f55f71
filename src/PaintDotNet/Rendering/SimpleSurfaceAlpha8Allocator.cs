/*
 * Hands out SurfaceAlpha8 instances through one shared Instance. The private constructor blocks
 * any other instance. Allocate passes the requested size and options to the surface unchanged.
 */
using PaintDotNet.Imaging;
using PaintDotNet.MemoryManagement;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// A .NET surface allocator for <see cref="SurfaceAlpha8"/>s.
    /// </summary>
    internal sealed class SimpleSurfaceAlpha8Allocator
        : ISurfaceAllocator<ColorAlpha8>
    {
        public static ISurfaceAllocator<ColorAlpha8> Instance { get; } = new SimpleSurfaceAlpha8Allocator();

        private SimpleSurfaceAlpha8Allocator()
        {
        }

        public ISurfaceRef<ColorAlpha8> Allocate(SizeInt32 size, AllocationOptions options)
        {
            return new SurfaceAlpha8(size, options);
        }
    }
}
