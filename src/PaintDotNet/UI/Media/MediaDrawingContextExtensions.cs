/*
 * Draws UI.Media objects on a Direct2D drawing context using double-precision coordinates. The
 * overloads that take separate x and y values only pack them into points and forward. The other
 * overloads look up each object in the context's resource cache to get or create its device
 * resource. They then narrow the doubles to float and call the context's own drawing method.
 */
using PaintDotNet.Direct2D;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using IDrawingContext = PaintDotNet.Direct2D1.IDrawingContext;
using IDeviceBitmap = PaintDotNet.Direct2D1.IDeviceBitmap;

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
        // Narrowing to float rounds large coordinates: 16777217.0 becomes 16777216.
        dc.DrawTextLayout((Point2Float)origin, textLayoutResource, brushResource, options);
    }

    public static void DrawLine(this IDrawingContext dc, double x0, double y0, double x1, double y1, Brush brush, double thickness)
    {
        DrawLine(dc, new Point2Double(x0, y0), new Point2Double(x1, y1), brush, thickness);
    }

    public static void DrawLine(this IDrawingContext dc, Point2Double pt0, Point2Double pt1, Brush brush, double thickness)
    {
        IDeviceBrush brushResource = dc.GetCachedOrCreateResource<IDeviceBrush>(brush);
        dc.DrawLine((Point2Float)pt0, (Point2Float)pt1, brushResource, (float)thickness);
    }

    public static void DrawBitmap(this IDrawingContext dc, DeviceBitmap bitmap, RectDouble? dstRect = null, double opacity = 1.0, InterpolationMode interpolationMode = InterpolationMode.Linear, RectDouble? srcRect = null)
    {
        IDeviceBitmap bitmapResource = dc.GetCachedOrCreateResource<IDeviceBitmap>(bitmap);
        // Missing rectangles stay null instead of being converted, so the context applies its own
        // default for them; opacity is narrowed to float like the rectangles.
        dc.DrawBitmap(
            bitmapResource,
            dstRect.HasValue ? (RectFloat)dstRect.GetValueOrDefault() : null,
            (float)opacity,
            interpolationMode,
            srcRect.HasValue ? (RectFloat)srcRect.GetValueOrDefault() : null);
    }
}
