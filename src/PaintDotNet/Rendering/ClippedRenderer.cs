/*
 * Exposes a rectangle of another renderer as a renderer of that rectangle's size and translates
 * render offsets into the source's coordinates.
 */
using System;
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Memory;

namespace PaintDotNet.Rendering
{
    internal sealed class ClippedRenderer<TPixel> : Renderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private readonly IRenderer<TPixel> source;
        private readonly RectInt32 sourceRect;

        public ClippedRenderer(IRenderer<TPixel> source, RectInt32 sourceRect)
            : base(sourceRect.Size)
        {
            // sourceRect must lie wholly inside the source's bounds; otherwise construction
            // throws.
            if (!source.Bounds().Contains(sourceRect))
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }

            this.source = source;
            this.sourceRect = sourceRect;

            GC.SuppressFinalize(this);
        }

        protected override void OnRender(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            // Shifts the offset by the rectangle's origin: with sourceRect at (10, 20) and
            // renderOffset (5, 5), the source renders from (15, 25).
            this.source.Render(dst, Point2Int32.Offset(renderOffset, this.sourceRect.Location));
        }
    }
}
