using PaintDotNet.Imaging;

#nullable enable

namespace PaintDotNet.Direct2D1
{
    internal static class DrawingContextFillExtensions
    {
        /// <summary>
        /// Fills the whole target (within the current clip) with the color, replacing what was
        /// there, as a background is laid down before anything is drawn on it.
        /// </summary>
        public static void Fill(this IDrawingContext dc, ColorBgra color)
        {
            ColorRgba128Float clearColor = (ColorBgra32)color;
            dc.Clear(clearColor);
        }
    }
}
