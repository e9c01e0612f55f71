/*
 * Renders a fixed-size area of default-valued pixels and reports default(TPixel) as its solid
 * colour.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed class ClearRenderer<TPixel> : IRenderer<TPixel>, ISolidColorRenderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo<TPixel>
    {
        private readonly int width;
        private readonly int height;

        public int Width => this.width;
        public int Height => this.height;
        public TPixel Color => default(TPixel);

        public ClearRenderer(int width, int height)
        {
            // Rejects a width or height of zero or less before any field is set.
            Validate
                .Begin()
                .IsPositive(width, nameof(width))
                .IsPositive(height, nameof(height))
                .Check();

            this.width = width;
            this.height = height;
        }

        public ClearRenderer(SizeInt32 size)
            : this(size.width, size.height)
        {
        }

        /// <summary>
        /// Clears all of dst regardless of renderOffset, because every position holds the same
        /// default value.
        /// </summary>
        public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            dst.Clear();
        }
    }
}
