/*
 * Renders a checkerboard into the destination, positioned by the requested render offset plus a
 * stored offset, so the pattern can be shifted relative to the image origin. The shorter
 * constructors set the stored offset to zero.
 */
using System;
using PaintDotNet.Imaging;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Rendering
{
    internal sealed class CheckersRendererBgra32
        : RendererBgra32
    {
        private readonly int xOffset;
        private readonly int yOffset;

        public CheckersRendererBgra32(int width, int height, int xOffset, int yOffset)
            : base(width, height)
        {
            this.xOffset = xOffset;
            this.yOffset = yOffset;
            GC.SuppressFinalize(this);
        }

        public CheckersRendererBgra32(int width, int height)
            : this(width, height, 0, 0)
        {
        }

        public CheckersRendererBgra32(SizeInt32 size, Point2Int32 offset)
            : this(size.width, size.height, offset.x, offset.y)
        {
        }

        public CheckersRendererBgra32(SizeInt32 size)
            : this(size, Point2Int32.Zero)
        {
        }

        protected override unsafe void OnRender(RegionPtr<ColorBgra32> dst, Point2Int32 srcOffset)
        {
#pragma warning disable CS9094 // Pointer passed as ref or in argument can escape to caller by reference
            // The destination is reinterpreted as ColorBgr32, and the pattern phase is the
            // absolute position; e.g. render offset (10,4) with stored offset (1,0) starts the
            // pattern as if at (11,4), so adjacent tiles rendered separately line up.
            CheckerboardUtil.Render(checkerSize: 2,
                pPixels: (ColorBgr32*)dst.Ptr, pixelsWidth: dst.Width, pixelsHeight: dst.Height, stride: dst.Stride,
                srcOffset.X + this.xOffset, srcOffset.Y + this.yOffset);
#pragma warning restore CS9094 // Pointer passed as ref or in argument can escape to caller by reference
        }
    }
}
