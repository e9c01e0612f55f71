namespace PaintDotNet.Rendering;

internal static class Point2Int32Extensions
{
    /// <summary>
    /// The point moved by (dx, dy).
    /// </summary>
    public static Point2Int32 OffsetCopy(this Point2Int32 point, int dx, int dy)
    {
        return new Point2Int32(point.X + dx, point.Y + dy);
    }
}
