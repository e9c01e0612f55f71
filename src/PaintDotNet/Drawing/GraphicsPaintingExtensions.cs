using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Drawing;

/// <summary>
/// Small GDI+ painting helpers of the themed controls.
/// </summary>
internal static class GraphicsPaintingExtensions
{
    /// <summary>
    /// Paints the single pixel at (x, y) with the brush.
    /// </summary>
    public static void DrawPixel(this Graphics g, Brush brush, int x, int y)
    {
        g.FillRectangle(brush, x, y, 1, 1);
    }

    public static void DrawPixel(this Graphics g, Brush brush, Point point)
    {
        g.FillRectangle(brush, point.X, point.Y, 1, 1);
    }

    /// <summary>
    /// Fills the rectangle with the colour, through the thread's cached solid brush.
    /// </summary>
    public static void FillRectangle(this Graphics g, PenBrushCache penBrushCache, Color color, Rectangle rect)
    {
        g.FillRectangle(penBrushCache.GetSolidBrush(color), rect);
    }

    /// <summary>
    /// Sets the compositing mode until the returned scope is disposed, which puts the previous
    /// mode back.
    /// </summary>
    public static CompositingModeScope UseCompositingMode(this Graphics g, CompositingMode compositingMode)
    {
        return new CompositingModeScope(g, compositingMode);
    }

    public struct CompositingModeScope
        : IDisposable
    {
        private Graphics? graphics;
        private readonly CompositingMode oldCompositingMode;

        internal CompositingModeScope(Graphics graphics, CompositingMode compositingMode)
        {
            this.graphics = graphics;
            this.oldCompositingMode = graphics.CompositingMode;
            graphics.CompositingMode = compositingMode;
        }

        public void Dispose()
        {
            if (this.graphics is not null)
            {
                this.graphics.CompositingMode = this.oldCompositingMode;
                this.graphics = null;
            }
        }
    }
}
