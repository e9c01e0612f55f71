using PaintDotNet.Direct2D;
using IDrawingContext = PaintDotNet.Direct2D1.IDrawingContext;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Draws the UI.Media text layouts, brushes and bitmaps: each is turned into its device resource
/// through the drawing context's resource cache, then drawn.
/// </summary>
internal static class MediaDrawingContextExtensions
{
    public static void DrawTextLayout(this IDrawingContext dc, double originX, double originY, TextLayout textLayout, Brush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
    {
        DrawTextLayout(dc, new Point2Double(originX, originY), textLayout, defaultForegroundBrush, options);
    }

    public static void DrawTextLayout(this IDrawingContext dc, Point2Double origin, TextLayout textLayout, Brush defaultForegroundBrush, DrawTextOptions options = DrawTextOptions.EnableColorFont)
    {
        ITextLayout textLayoutResource = dc.GetCachedOrCreateResource<ITextLayout>(textLayout);
        IDeviceBrush brushResource = dc.GetCachedOrCreateResource<IDeviceBrush>(defaultForegroundBrush);
        dc.DrawTextLayout((Point2Float)origin, textLayoutResource, brushResource, options);
    }
}
