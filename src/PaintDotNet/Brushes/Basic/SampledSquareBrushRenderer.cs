/*
 * Renders the hard-edged shape for the sampled square brush by filling the bounds as a rectangle.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Brushes.Basic
{
    internal sealed class SampledSquareBrushRenderer
        : BasicSampledBrushRenderer
    {
        public SampledSquareBrushRenderer(double size, double hardness, double flow, double spacingPercent, bool antialiased)
            : base(size, hardness, flow, spacingPercent, antialiased)
        {
        }

        protected override void DrawHardShape(IDrawingContext dc, RectDouble bounds, IDeviceBrush brush, bool highQuality)
        {
            // Bounds are narrowed from double to float for the fill, and highQuality does not
            // change the result.
            dc.FillRectangle((RectFloat)bounds, brush);
        }
    }
}
