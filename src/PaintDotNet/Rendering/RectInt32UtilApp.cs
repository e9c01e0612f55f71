using System;

namespace PaintDotNet.Rendering;

internal static class RectInt32UtilApp
{
    /// <summary>
    /// The smallest rectangle holding both pixels (each pixel one unit square): (2, 5) and (0, 1)
    /// give x 0, y 1, width 3, height 5.
    /// </summary>
    public static RectInt32 FromPixelPoints(Point2Int32 a, Point2Int32 b)
    {
        return RectInt32.FromEdges(
            Math.Min(a.X, b.X),
            Math.Min(a.Y, b.Y),
            Math.Max(a.X, b.X) + 1,
            Math.Max(a.Y, b.Y) + 1);
    }
}
