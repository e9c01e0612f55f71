/*
 * Gives Surface<ColorAlpha8> its own serializable type. Each constructor forwards the size, as a
 * SizeInt32 or as width and height, and the optional allocation options unchanged to the generic
 * base.
 */
using System;
using PaintDotNet.Imaging;
using PaintDotNet.MemoryManagement;

namespace PaintDotNet.Rendering
{
    [Serializable]
    internal sealed class SurfaceAlpha8
        : Surface<ColorAlpha8>
    {
        public SurfaceAlpha8(SizeInt32 size)
            : base(size)
        {
        }

        public SurfaceAlpha8(SizeInt32 size, AllocationOptions options)
            : base(size, options)
        {
        }

        public SurfaceAlpha8(int width, int height)
            : base(width, height)
        {
        }

        public SurfaceAlpha8(int width, int height, AllocationOptions options)
            : base(width, height, options)
        {
        }
    }
}
