using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Canvas;

/// <summary>
/// Orders tile offsets by their distance from an origin, nearest first (ties by row, then column),
/// so that the tiles nearest the point of interest are rendered first.
/// </summary>
internal readonly struct CompareTileOffsetsByDistance
    : IComparer<Point2Int32>
{
    private readonly Point2Int32 origin;

    public CompareTileOffsetsByDistance(Point2Int32 origin)
    {
        this.origin = origin;
    }

    public int Compare(Point2Int32 x, Point2Int32 y)
    {
        long dx1 = (long)x.X - this.origin.X;
        long dy1 = (long)x.Y - this.origin.Y;
        long dx2 = (long)y.X - this.origin.X;
        long dy2 = (long)y.Y - this.origin.Y;
        int result = (dx1 * dx1 + dy1 * dy1).CompareTo(dx2 * dx2 + dy2 * dy2);

        if (result != 0)
        {
            return result;
        }

        result = x.Y.CompareTo(y.Y);
        return result != 0 ? result : x.X.CompareTo(y.X);
    }
}
