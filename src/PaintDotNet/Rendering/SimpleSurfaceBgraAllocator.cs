/*
 * Allocates BGRA Surface objects through one shared Instance, turning allocation options into
 * surface creation flags.
 */
using PaintDotNet.Imaging;
using PaintDotNet.MemoryManagement;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// A .NET surface allocator for <see cref="Surface"/>s.
    /// </summary>
    internal sealed class SimpleSurfaceBgraAllocator
        : ISurfaceAllocator<ColorBgra>
    {
        public static ISurfaceAllocator<ColorBgra> Instance { get; } = new SimpleSurfaceBgraAllocator();

        private SimpleSurfaceBgraAllocator()
        {
        }

        public ISurfaceRef<ColorBgra> Allocate(SizeInt32 size, AllocationOptions options)
        {
            SurfaceCreationFlags creationFlags = SurfaceCreationFlags.Default;

            // Only the DoNotZeroFillHint bit is carried over and every other option bit is
            // dropped, so the surface gets the default flags plus at most that hint.
            if ((options & AllocationOptions.DoNotZeroFillHint) == AllocationOptions.DoNotZeroFillHint)
            {
                creationFlags |= SurfaceCreationFlags.DoNotZeroFillHint;
            }

            return new Surface(size, creationFlags);
        }
    }
}
