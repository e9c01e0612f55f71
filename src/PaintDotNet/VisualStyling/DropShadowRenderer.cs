/*
 * Draws a soft rectangular shadow as a set of nested one-unit rings, with each ring's opacities
 * taken from a row of DropShadow.GetExtentAlphas. RenderOutside grows the rectangle by the extent
 * and hands it to RenderInside, which steps inward one unit per ring and calls RenderShadowRect
 * for each. RenderShadowRect fills a ring's four corner cells with the row's first alpha, the
 * cells next to each corner with the following alphas, and the rest of each edge with the row's
 * last alpha. The shorter overloads only fill in DefaultColor and an identity alpha selector.
 * Brushes come from SolidColorBrushCache.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System;

namespace PaintDotNet.VisualStyling;
/// <summary>
/// Declares no fields of its own, so each render depends only on its arguments and on the theme
/// read by DefaultColor.
/// </summary>
internal sealed class DropShadowRenderer
    : Disposable
{
    /// <summary>
    /// The theme is checked on every read, so a theme change affects the next render without any
    /// reset.
    /// </summary>
    public static SrgbColorA DefaultColor =>
        ThemeConfig.EffectiveTheme == PdnTheme.Aero
            ? (SrgbColorA)AeroColors.DropShadowColor
            : SrgbColors.Black;

    public DropShadowRenderer()
    {
    }

    /// <summary>
    /// The selected alpha byte goes through ByteUtil to become a double opacity, and the brush is
    /// fetched from SolidColorBrushCache instead of being created per cell.
    /// </summary>
    private static SolidColorBrush GetSolidColorBrush(ColorRgba128Float color, byte alpha)
    {
        double a = ByteUtil.ConvertNormalizedToDouble(alpha);
        return SolidColorBrushCache.Get(color, a);
    }

    public int GetRecommendedExtent(int insideWidth, int insideHeight)
    {
        return GetRecommendedExtent(new SizeInt32(insideWidth, insideHeight));
    }

    /// <summary>
    /// The extent depends only on the inner size and is computed by DropShadow, so callers can size
    /// the space around a rectangle before drawing.
    /// </summary>
    public int GetRecommendedExtent(SizeInt32 insideSize)
    {
        return DropShadow.GetRecommendedExtent(insideSize);
    }

    public void RenderOutside(
        IDrawingContext dc,
        RectFloat rect,
        int extent)
    {
        // The identity selector keeps every alpha from the table unchanged.
        RenderOutside(dc, rect, extent, a => a);
    }

    public void RenderOutside(
        IDrawingContext dc,
        RectFloat rect,
        int extent,
        Func<byte, byte> alphaSelector)
    {
        RenderOutside(dc, DefaultColor, rect, extent, alphaSelector);
    }

    public void RenderOutside(
        IDrawingContext dc,
        ColorRgba128Float color,
        RectFloat rect,
        int extent)
    {
        RenderOutside(dc, color, rect, extent, a => a);
    }

    /// <summary>
    /// Renders the drop shadow of a specific colour
    /// </summary>
    public void RenderOutside(
        IDrawingContext dc,
        ColorRgba128Float color,
        RectFloat rect,
        int extent,
        Func<byte, byte> alphaSelector)
    {
        // The rectangle grows by extent on every side, e.g. 10,10,100x50 with extent 4 becomes
        // 6,6,108x58, so the rings cover the area around the original rectangle.
        RectFloat rectOutside = RectFloat.Inflate(rect, extent, extent);
        RenderInside(
            dc,
            color,
            rectOutside,
            extent,
            alphaSelector);
    }

    public void RenderInside(
        IDrawingContext dc,
        RectFloat rect,
        int extent)
    {
        RenderInside(dc, rect, extent, a => a);
    }

    public void RenderInside(
        IDrawingContext dc,
        RectFloat rect,
        int extent,
        Func<byte, byte> alphaSelector)
    {
        RenderInside(dc, DefaultColor, rect, extent, alphaSelector);
    }

    public void RenderInside(
        IDrawingContext dc,
        ColorRgba128Float color,
        RectFloat rect,
        int extent)
    {
        RenderInside(dc, color, rect, extent, a => a);
    }

    /// <summary>
    /// Renders the drop shadow (on the inside) of a specific
    /// colour
    /// </summary>
    public void RenderInside(
        IDrawingContext dc,
        ColorRgba128Float color,
        RectFloat rect,
        int extent,
        Func<byte, byte> alphaSelector)
    {
        // Each row drives one ring, and ring 0 is the outermost.
        byte[][] alphas = DropShadow.GetExtentAlphas(extent);

        // Ring i is the rectangle shrunk by i on every side, so rings are one unit apart and do
        // not overlap.
        for (int i = 0; i < alphas.Length; ++i)
        {
            // Move in a bit...
            var rectC = RectFloat.Inflate(rect, -i, -i);
            RenderShadowRect(
                dc,
                color,
                alphas[i],
                rectC,
                alphaSelector);
        }
    }

    private void RenderShadowRect(
        IDrawingContext dc,
        ColorRgba128Float color,
        byte[] alphas,
        RectFloat rect,
        Func<byte, byte> alphaSelector)
    {
        // An empty row draws nothing for that ring.
        if (alphas.Length == 0)
        {
            return;
        }

        // The integer bound is used only to cap the corner loop through halfWidth.
        var rectInt = rect.Int32Bound;

        // Each cell is sized by the DPI scale (1x1 at 96 DPI, 1.5x1.5 at 144 DPI), while cell
        // positions still advance in whole units.
        float dpix = dc.Dpi.X / 96.0f;
        float dpiy = dc.Dpi.Y / 96.0f;
        var dpi = new SizeFloat(dpix, dpiy);

        // Draw the corners
        var rb = GetSolidColorBrush(color, alphaSelector(alphas[0]));

        // upper left corner
        dc.FillRectangle(
            new RectDouble(rect.X, rect.Y, dpix, dpiy),
            rb);

        // upper right corner
        dc.FillRectangle(
            new RectDouble(rect.X + rect.Width - 1, rect.Y, dpix, dpiy),
            rb);

        // lower right corner
        dc.FillRectangle(
            new RectDouble(rect.X + rect.Width - 1, rect.Y + rect.Height - 1, dpix, dpiy),
            rb);

        // lower left
        dc.FillRectangle(
            new RectDouble(rect.X, rect.Y + rect.Height - 1, dpix, dpiy),
            rb);

        // Caps how far the corner cells reach along an edge, based on the width only: a width of
        // 20 gives 1 + 18/2 = 10, so i stops at 9.
        int halfWidth = 1 + ((rectInt.Width - 2) / 2);
        // The last alpha is left for the middle strips, so a row of 4 alphas draws corner cells
        // only for i = 1 and 2.
        for (int i = 1; i < alphas.Length - 1 && i < halfWidth; ++i)
        {
            var rbi = GetSolidColorBrush(color, alphaSelector(alphas[i]));

            // upper left corner
            dc.FillRectangle(
                new RectDouble(rect.X + i, rect.Y, dpix, dpiy),
                rbi);

            // Each step also draws the matching cell down the edge, so both edges leaving a corner
            // use the same alpha at the same distance.
            dc.FillRectangle(
                new RectDouble(rect.X, rect.Y + i, dpix, dpiy),
                rbi);

            // upper right corner
            dc.FillRectangle(
                new RectDouble(rect.X + rect.Width - 1 - i, rect.Y, dpix, dpiy),
                rbi);

            dc.FillRectangle(
                new RectDouble(rect.X + rect.Width - 1, rect.Y + i, dpix, dpiy),
                rbi);

            // lower right corner
            dc.FillRectangle(
                new RectDouble(rect.X + rect.Width - 1 - i, rect.Y + rect.Height - 1, dpix, dpiy),
                rbi);

            dc.FillRectangle(
                new RectDouble(rect.X + rect.Width - 1, rect.Y + rect.Height - 1 - i, dpix, dpiy),
                rbi);

            // lower left
            dc.FillRectangle(
                new RectDouble(rect.X + i, rect.Y + rect.Height - 1, dpix, dpiy),
                rbi);

            dc.FillRectangle(
                new RectDouble(rect.X, rect.Y + rect.Height - 1 - i, dpix, dpiy),
                rbi);
        }

        // The last alpha covers every edge cell between the corner runs.
        int middleIndex = alphas.Length - 1;

        // A row with one alpha has already been fully drawn as the four corners.
        if (middleIndex != 0)
        {
            // For a 20x10 rectangle at 0,0 with 4 alphas (middleIndex 3), the left strip runs from
            // y 3 to 6 and the top strip from x 3 to 16, meeting the corner cells at 2 and 7, and
            // 2 and 17.
            var upperLeft = new Point2Float(rect.X, rect.Y + middleIndex);
            var lowerLeft = new Point2Float(rect.X, rect.Y + rect.Height - 1 - middleIndex);

            var topLeft = new Point2Float(rect.X + middleIndex, rect.Y);
            var topRight = new Point2Float(rect.X + rect.Width - 1 - middleIndex, rect.Y);

            var upperRight = new Point2Float(rect.X + rect.Width - 1, rect.Y + middleIndex);
            var lowerRight = new Point2Float(rect.X + rect.Width - 1, rect.Y + rect.Height - 1 - middleIndex);

            var bottomLeft = new Point2Float(rect.X + middleIndex, rect.Y + rect.Height - 1);
            var bottomRight = new Point2Float(rect.X + rect.Width - 1 - middleIndex, rect.Y + rect.Height - 1);

            var rbMiddle = GetSolidColorBrush(color, alphaSelector(alphas[middleIndex]));

            // When a strip's start and end are the same point, it is a single cell and is drawn at
            // DPI size like the corner cells.
            if (upperLeft == lowerLeft)
            {
                dc.FillRectangle(
                    new RectDouble(upperLeft, dpi),
                    rbMiddle);
            }

            if (topLeft == topRight)
            {
                dc.FillRectangle(
                    new RectDouble(topLeft, dpi),
                    rbMiddle);
            }

            if (upperRight == lowerRight)
            {
                dc.FillRectangle(
                    new RectDouble(upperRight, dpi),
                    rbMiddle);
            }

            if (bottomLeft == bottomRight)
            {
                dc.FillRectangle(
                    new RectDouble(bottomLeft, dpi),
                    rbMiddle);
            }

            // The +1 makes the end cell inclusive, so the left strip from y 3 to 6 is 4 units tall
            // and 1 unit wide.
            if (upperLeft != lowerLeft)
            {
                dc.FillRectangle(
                    new RectDouble(upperLeft.X, upperLeft.Y, lowerLeft.X - upperLeft.X + 1, lowerLeft.Y - upperLeft.Y + 1),
                    rbMiddle);
            }

            if (topLeft != topRight)
            {
                dc.FillRectangle(
                    new RectDouble(topLeft.X, topLeft.Y, topRight.X - topLeft.X + 1, topRight.Y - topLeft.Y + 1),
                    rbMiddle);
            }

            if (upperRight != lowerRight)
            {
                dc.FillRectangle(
                    new RectDouble(upperRight.X, upperRight.Y, lowerRight.X - upperRight.X + 1, lowerRight.Y - upperRight.Y + 1),
                    rbMiddle);
            }

            if (bottomLeft != bottomRight)
            {
                dc.FillRectangle(
                    new RectDouble(bottomLeft.X, bottomLeft.Y, bottomRight.X - bottomLeft.X + 1, bottomRight.Y - bottomLeft.Y + 1),
                    rbMiddle);
            }
        }
    }
}
