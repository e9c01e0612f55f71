/*
 * Renders the hard-edged shape for the sampled circle brush by filling the ellipse inscribed in
 * the given bounds.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Brushes.Basic
{
    internal sealed class SampledCircleBrushRenderer
        : BasicSampledBrushRenderer
    {
        public SampledCircleBrushRenderer(double size, double hardness, double flow, double spacingPercent, bool antialiased)
            : base(size, hardness, flow, spacingPercent, antialiased)
        {
        }

        protected override void DrawHardShape(IDrawingContext dc, RectDouble bounds, IDeviceBrush brush, bool highQuality)
        {
            Ellipse ellipse = (Ellipse)new EllipseDouble(bounds);

            // High quality fills a flattened copy: Simplify with Lines replaces the ellipse's
            // curves with line segments within a tolerance of 0.0001, and the result is drawn as a
            // general geometry. Otherwise the device fills the ellipse directly.
            if (highQuality)
            {
                using var g0 = dc.Factory.CreateEllipseGeometry(ellipse);
                var g1 = g0.Simplify(GeometrySimplificationOption.Lines, tolerance: 0.0001f);
                try
                {
                    dc.FillGeometry(g1, brush);
                }
                finally
                {
                    // g1 is disposed even if the fill throws, while g0 is freed by its using.
                    g1?.Dispose();
                }
            }
            else
            {
                dc.FillEllipse(ellipse, brush);
            }
        }
    }
}
