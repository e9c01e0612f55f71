/*
 * Renders the part of a source renderer inside a window rectangle, so this renderer's pixel (x, y)
 * comes from source pixel (x + windowBounds.X, y + windowBounds.Y). OnRender shifts each requested
 * tile by the window origin and skips tiles wholly before the source origin or starting past its
 * width or height. Otherwise it clips negative starts by rendering into a narrowed destination
 * window.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Rendering
{
    internal sealed class CropRendererBgra
        : RendererBgraBase
    {
        private IRenderer<ColorBgra> source;
        private RectInt32 windowBounds;

        protected override void OnRender(ISurface<ColorBgra> dstCropped, Point2Int32 renderOffset)
        {
            int dstxBegin = 0;
            int dstyBegin = 0;

            int xBegin = renderOffset.X;
            int yBegin = renderOffset.Y;
            int srcWidth = dstCropped.Width;
            int srcHeight = dstCropped.Height;

            int adjustedxBegin = xBegin + this.windowBounds.X;
            int adjustedyBegin = yBegin + this.windowBounds.Y;
            int adjustedxEnd = adjustedxBegin + dstCropped.Width;
            int adjustedyEnd = adjustedyBegin + dstCropped.Height;

            // The tile lies entirely above or left of the source, so nothing is drawn.
            if ((adjustedyBegin < 0 && adjustedyEnd <= 0) || (adjustedxBegin < 0 && adjustedxEnd <= 0))
            {
                // croppedSrc is empty
                return;
            }

            if (adjustedyBegin >= this.source.Height || adjustedxBegin >= this.source.Width)
            {
                return;
            }

            // Example: windowBounds.X -10, renderOffset.X 0 and a 50-wide tile give adjustedxBegin
            // -10; dstxBegin becomes 10, so source column 0 lands at tile column 10.
            if (adjustedyBegin < 0)
            {
                dstyBegin -= adjustedyBegin;
                adjustedyBegin = 0;
            }

            if (adjustedxBegin < 0)
            {
                dstxBegin -= adjustedxBegin;
                adjustedxBegin = 0;
            }

            ISurface<ColorBgra>? croppedDst;
            ISurface<ColorBgra> clippedRenderTarget;

            if (dstyBegin == 0 && dstxBegin == 0)
            {
                croppedDst = null;
                clippedRenderTarget = dstCropped;
            }
            else
            {
                // Window runs from the clipped offset to the tile's far edge and is disposed after
                // rendering.
                croppedDst = dstCropped.CreateWindow(new(dstxBegin, dstyBegin, width: dstCropped.Width - dstxBegin, height: dstCropped.Height - dstyBegin));
                clippedRenderTarget = croppedDst;
            }

            this.source.Render(clippedRenderTarget, new(adjustedxBegin, adjustedyBegin));

            if (croppedDst is not null)
            {
                croppedDst.Dispose();
                croppedDst = null;
            }
        }

        public CropRendererBgra(IRenderer<ColorBgra> source, RectInt32 windowBounds)
            : base(windowBounds.Width, windowBounds.Height, true)
        {
            this.source = source;
            this.windowBounds = windowBounds;
        }
    }
}
