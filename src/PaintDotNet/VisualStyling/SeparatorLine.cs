/*
 * Draws a horizontal separator through the vertical middle of a rectangle, choosing the style from
 * the effective theme. Aero gets a single line in a fixed Aero color; any other theme gets a
 * two-tone etched line, ControlLight above ControlDark.
 */
using PaintDotNet.UI.Media;
using PaintDotNet.Imaging;

namespace PaintDotNet.VisualStyling
{
    internal static class SeparatorLine
    {
        public static void DrawSeparatorLine(Direct2D1.IDrawingContext dc, Rendering.RectInt32 lineRect)
        {
            if (ThemeConfig.EffectiveTheme == PdnTheme.Aero)
            {
                DrawAeroThemedLine(dc, lineRect);
            }
            else
            {
                DrawClassicThemedLine(dc, lineRect);
            }
        }

        private static void DrawClassicThemedLine(Direct2D1.IDrawingContext dc, Rendering.RectInt32 lineRect)
        {
            // Height / 2 is integer division, and subtracting 0.5 puts the 1-pixel stroke on a
            // pixel center so it fills one row instead of blurring across two. For example, Y=10
            // and Height=5 give 10 + 2 - 0.5 = 11.5, which covers row 11.
            float y = lineRect.Y + (lineRect.Height / 2) - 0.5f;

            dc.DrawLine(
                lineRect.X,
                y,
                lineRect.X + lineRect.Width,
                y,
                UI.Media.SystemBrushes.ControlLight,
                1.0f);

            // Moves to the next pixel row (12.5 in the example above), so the dark line sits
            // directly under the light one.
            ++y;

            dc.DrawLine(
                lineRect.X,
                y,
                lineRect.X + lineRect.Width,
                y,
                UI.Media.SystemBrushes.ControlDark,
                1.0f);
        }

        private static void DrawAeroThemedLine(Direct2D1.IDrawingContext dc, Rendering.RectInt32 lineRect)
        {
            var brush = UI.Media.SolidColorBrushCache.Get((ColorRgba128Float)AeroColors.SeparatorLineLineColor);
            // Uses the same row arithmetic as the classic line, so both themes place the separator
            // on the same row.
            float y = lineRect.Y + (lineRect.Height / 2) - 0.5f;

            dc.DrawLine(
                lineRect.X,
                y,
                lineRect.X + lineRect.Width,
                y,
                brush,
                1.0f);
        }
    }
}
