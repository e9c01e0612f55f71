using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Rendering;

/// <summary>
/// An immutable set of whole pixels, kept as scans: rectangles that do not overlap, in bands top
/// to bottom and left to right. Regions combine by union, intersection, exclusion and xor.
/// </summary>
public sealed class BooleanRegion
    : IEquatable<BooleanRegion>
{
    private static readonly BooleanRegion empty = new(Array.Empty<RectInt32>());

    private readonly RectInt32[] scans;
    private readonly RectInt32 bounds;
    private GeometryList? geometry;

    private BooleanRegion(RectInt32[] scans)
    {
        this.scans = scans;

        if (scans.Length > 0)
        {
            int left = scans.Min(r => r.Left);
            int top = scans.Min(r => r.Top);
            int right = scans.Max(r => r.Right);
            int bottom = scans.Max(r => r.Bottom);
            this.bounds = new RectInt32(left, top, right - left, bottom - top);
        }
    }

    public static BooleanRegion Empty => empty;

    public bool IsEmpty => this.scans.Length == 0;

    /// <summary>
    /// The smallest rectangle holding every pixel; empty for an empty region.
    /// </summary>
    public RectInt32 Bounds => this.bounds;

    public static BooleanRegion Create(RectInt32 rect)
    {
        return rect.Width > 0 && rect.Height > 0 ? new BooleanRegion([rect]) : empty;
    }

    /// <summary>
    /// The pixels whose centre lies inside the geometry.
    /// </summary>
    public static BooleanRegion Create(GeometryList geometry)
    {
        ArgumentNullException.ThrowIfNull(geometry);

        RectInt32 clip = geometry.Bounds.Int32Bound;
        IReadOnlyList<RectInt32> scans = geometry.GetPixelScans(clip);
        return scans.Count == 0 ? empty : new BooleanRegion(scans.ToArray());
    }

    /// <summary>
    /// A region of the given scans, which must not overlap; they are put in scan order and
    /// neighbouring rows are merged.
    /// </summary>
    public static BooleanRegion CreateFromNonOverlappingSortedScans(IEnumerable<RectInt32> scans)
    {
        ArgumentNullException.ThrowIfNull(scans);

        RectInt32[] merged = ScansUtil.Union(scans);
        return merged.Length == 0 ? empty : new BooleanRegion(merged);
    }

    /// <summary>
    /// A region of the given pixels, each listed once.
    /// </summary>
    public static BooleanRegion CreateFromNonOverlappingPoints(IEnumerable<Point2Int32> points)
    {
        ArgumentNullException.ThrowIfNull(points);

        // Sorted by row then column, neighbours in a row join into one run before the bands merge.
        List<RectInt32> rows = new();

        foreach (Point2Int32 pt in points.OrderBy(p => p.Y).ThenBy(p => p.X))
        {
            if (rows.Count > 0 && rows[^1] is { Height: 1 } last && last.Y == pt.Y && last.Right == pt.X)
            {
                rows[^1] = new RectInt32(last.X, last.Y, last.Width + 1, 1);
            }
            else
            {
                rows.Add(new RectInt32(pt.X, pt.Y, 1, 1));
            }
        }

        return CreateFromNonOverlappingSortedScans(rows);
    }

    public static BooleanRegion Combine(BooleanRegion lhs, GeometryCombineMode mode, BooleanRegion rhs)
    {
        ArgumentNullException.ThrowIfNull(lhs);
        ArgumentNullException.ThrowIfNull(rhs);

        RectInt32[] scans = ScansUtil.Combine(lhs.scans, mode, rhs.scans);
        return scans.Length == 0 ? empty : new BooleanRegion(scans);
    }

    public static BooleanRegion Combine(BooleanRegion lhs, GeometryCombineMode mode, RectInt32 rhs)
    {
        return Combine(lhs, mode, Create(rhs));
    }

    public IReadOnlyList<RectInt32> GetScans() => this.scans;

    public bool ContainsPoint(Point2Int32 pt)
    {
        foreach (RectInt32 scan in this.scans)
        {
            if (scan.Top > pt.Y)
            {
                break;
            }

            if (pt.X >= scan.Left && pt.X < scan.Right && pt.Y < scan.Bottom)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The outline of the pixels, as frozen geometry.
    /// </summary>
    public GeometryList GetGeometry()
    {
        return this.geometry ??= GeometryList.FromNonOverlappingSortedScans(this.scans).EnsureFrozen();
    }

    /// <summary>
    /// Two regions are equal when they hold the same pixels, however their scans were built
    /// (their symmetric difference is empty).
    /// </summary>
    public bool Equals(BooleanRegion? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return other is not null
            && this.bounds == other.bounds
            && ScansUtil.Combine(this.scans, GeometryCombineMode.Xor, other.scans).Length == 0;
    }

    public override bool Equals(object? obj) => obj is BooleanRegion other && Equals(other);

    public override int GetHashCode() => this.bounds.GetHashCode();
}
