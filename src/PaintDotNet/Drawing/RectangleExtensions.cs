using System.Drawing;

namespace PaintDotNet.Drawing;

/// <summary>
/// Tests on GDI+ rectangles.
/// </summary>
internal static class RectangleExtensions
{
    /// <summary>
    /// True when the rectangle covers at least one pixel: both its width and height are positive.
    /// </summary>
    public static bool HasArea(this Rectangle rect) => rect.Width > 0 && rect.Height > 0;
}
