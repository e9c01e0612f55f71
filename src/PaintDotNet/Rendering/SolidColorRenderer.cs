/*
 * Renders one fixed color at a fixed size. The constructor requires positive dimensions, and
 * Render fills whatever destination it receives.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal sealed class SolidColorRenderer<TPixel>
        : IRenderer<TPixel>
        , ISolidColorRenderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo<TPixel>
    {
        private readonly int width;
        private readonly int height;
        private readonly TPixel color;

        public int Width => this.width;

        public int Height => this.height;

        public TPixel Color => this.color;

        public SolidColorRenderer(
            int width, 
            int height, 
            TPixel color)
        {
            Validate.Begin()
                .IsPositive(width, nameof(width))
                .IsPositive(height, nameof(height))
                .Check();

            this.width = width;
            this.height = height;
            this.color = color;
        }

        public SolidColorRenderer(SizeInt32 size, TPixel color)
            : this(size.Width, size.Height, color)
        {
        }

        /// <summary>
        /// The offset is ignored because every output pixel is the same. The size of dst, not Width
        /// and Height, decides how much is filled.
        /// </summary>
        public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            dst.Fill(this.color);
        }
    }
}
