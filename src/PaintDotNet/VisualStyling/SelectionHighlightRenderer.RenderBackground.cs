using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using GradientStop = PaintDotNet.UI.Media.GradientStop;
using SystemColors = System.Drawing.SystemColors;

namespace PaintDotNet.VisualStyling
{
    /// <summary>
    /// The background of a highlighted list item (list box, drop-down list, list view rows), drawn
    /// with the brushes the renderer holds: a fill, an outline and a light inner (inset) edge.
    /// </summary>
    partial class SelectionHighlightRenderer
    {
        public void RenderBackground(IDrawingContext dc, RectFloat bounds)
        {
            HighlightState state = this.HighlightState;
            if (state == HighlightState.None || bounds.Width <= 0 || bounds.Height <= 0)
            {
                // Items that are not highlighted show the control's own background.
                return;
            }

            RectDouble boundsD = bounds;

            if (ThemeConfig.EffectiveTheme != PdnTheme.Aero)
            {
                // The classic and dark themes fill flat in the system highlight colors; they do
                // not track the mouse.
                if (state == HighlightState.Hover)
                {
                    return;
                }

                HighlightState fillState = state == HighlightState.MouseOverFocused
                    ? HighlightState.Focused
                    : state;
                this.backFillSolidColorBrush.Color = GetColor(GetSelectionBackColor(fillState));
                dc.FillRectangle(boundsD, this.backFillSolidColorBrush);
                return;
            }

            // Aero: a translucent vertical gradient of the highlight color, stronger for the
            // selected and focused states than for hover, framed by an outline of the same color
            // and a light inset just inside it.
            SrgbColorA baseColor = state == HighlightState.Disabled
                ? (SrgbColorA)SystemColors.GrayText
                : (SrgbColorA)SystemColors.Highlight;
            ColorRgba128Float color = GetColor(baseColor);

            (float topAlpha, float bottomAlpha) = state switch
            {
                HighlightState.Hover => (0.08f, 0.18f),
                HighlightState.Selected => (0.20f, 0.35f),
                HighlightState.Focused => (0.25f, 0.40f),
                HighlightState.MouseOverFocused => (0.30f, 0.48f),
                HighlightState.Disabled => (0.12f, 0.22f),
                _ => throw ExceptionUtil.InvalidEnumArgumentException(state),
            };

            this.backFillLinearGradientBrush ??= new LinearGradientBrush();
            this.backFillLinearGradientBrush.StartPoint = new Point2Double(0, boundsD.Top);
            this.backFillLinearGradientBrush.EndPoint = new Point2Double(0, boundsD.Bottom);
            this.backFillLinearGradientBrush.GradientStops = new GradientStopCollection
            {
                new GradientStop(WithAlpha(color, topAlpha), 0.0),
                new GradientStop(WithAlpha(color, bottomAlpha), 1.0)
            };
            dc.FillRectangle(boundsD, this.backFillLinearGradientBrush);

            this.outlineBrush.Color = WithAlpha(color, state == HighlightState.Hover ? 0.45f : 0.75f);
            DrawInsetRectangle(dc, boundsD, this.outlineBrush, 1.0);

            if (boundsD.Width > 2 && boundsD.Height > 2)
            {
                this.insetRectBrush.Color = WithAlpha(GetColor((SrgbColorA)System.Drawing.Color.White), 0.5f);
                DrawInsetRectangle(dc, RectDouble.Inflate(boundsD, -1, -1), this.insetRectBrush, 1.0);
            }
        }

        private static ColorRgba128Float WithAlpha(ColorRgba128Float color, float alpha)
        {
            return new ColorRgba128Float(color.R, color.G, color.B, color.A * alpha);
        }
    }
}
