using Clipper2Lib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Rendering;

/// <summary>
/// An area given as a list of closed polygons, filled by the nonzero winding rule. It can be
/// frozen, after which it no longer changes and may be shared between threads. The boolean
/// combinations (union, intersect, exclude, xor) are worked out by polygon clipping.
/// </summary>
[Serializable]
public sealed class GeometryList
{
    // Clipper rounds coordinates to this many decimals; enough for sub-pixel selection outlines.
    private const int clipPrecision = 6;

    private static readonly GeometryList empty = new GeometryList().EnsureFrozen();

    private List<Point2Double[]> polygons;
    private bool isFrozen;

    public GeometryList()
    {
        this.polygons = new List<Point2Double[]>();
    }

    public GeometryList(RectInt32 rect)
        : this(new RectDouble(rect.X, rect.Y, rect.Width, rect.Height))
    {
    }

    public GeometryList(RectDouble rect)
        : this()
    {
        if (rect.HasArea)
        {
            AddRect(rect);
        }
    }

    /// <summary>
    /// The list copies the points. With <paramref name="takeOwnership"/>, the caller gives up the
    /// collection: what in it is disposable is disposed once the points are copied.
    /// </summary>
    public GeometryList(IEnumerable<IEnumerable<Point2Double>> polygons, bool takeOwnership)
        : this()
    {
        ArgumentNullException.ThrowIfNull(polygons);

        foreach (IEnumerable<Point2Double> polygon in polygons)
        {
            AddPolygon(polygon);

            if (takeOwnership && polygon is IDisposable disposablePolygon)
            {
                disposablePolygon.Dispose();
            }
        }

        if (takeOwnership && polygons is IDisposable disposable)
        {
            disposable.Dispose();
        }
    }

    private GeometryList(List<Point2Double[]> polygons)
    {
        this.polygons = polygons;
    }

    /// <summary>
    /// A frozen list without polygons.
    /// </summary>
    public static GeometryList Empty => empty;

    public bool IsFrozen => this.isFrozen;

    /// <summary>
    /// True when no polygon encloses any area.
    /// </summary>
    public bool IsEmpty => this.polygons.All(p => Math.Abs(SignedArea(p)) == 0);

    public int PolygonCount => this.polygons.Count;

    /// <summary>
    /// The smallest rectangle holding every point; empty when there are none.
    /// </summary>
    public RectDouble Bounds
    {
        get
        {
            double left = double.PositiveInfinity, top = double.PositiveInfinity;
            double right = double.NegativeInfinity, bottom = double.NegativeInfinity;

            foreach (Point2Double[] polygon in this.polygons)
            {
                foreach (Point2Double pt in polygon)
                {
                    left = Math.Min(left, pt.X);
                    top = Math.Min(top, pt.Y);
                    right = Math.Max(right, pt.X);
                    bottom = Math.Max(bottom, pt.Y);
                }
            }

            return left > right ? RectDouble.Empty : RectDouble.FromEdges(left, top, right, bottom);
        }
    }

    public void AddPolygon(IEnumerable<Point2Double> polygon)
    {
        ArgumentNullException.ThrowIfNull(polygon);
        VerifyNotFrozen();
        this.polygons.Add(polygon.ToArray());
    }

    public void AddRect(RectDouble rect)
    {
        AddPolygon(
        [
            new Point2Double(rect.Left, rect.Top),
            new Point2Double(rect.Right, rect.Top),
            new Point2Double(rect.Right, rect.Bottom),
            new Point2Double(rect.Left, rect.Bottom),
        ]);
    }

    public void Freeze()
    {
        this.isFrozen = true;
    }

    public GeometryList EnsureFrozen()
    {
        Freeze();
        return this;
    }

    /// <summary>
    /// This list when it is frozen, else a frozen copy of it.
    /// </summary>
    public GeometryList ToFrozen() => this.isFrozen ? this : Clone().EnsureFrozen();

    /// <summary>
    /// A copy that is not frozen.
    /// </summary>
    public GeometryList Clone() => new GeometryList(this.polygons.Select(p => (Point2Double[])p.Clone()).ToList());

    public IReadOnlyList<IReadOnlyList<Point2Double>> GetPolygonList() => this.polygons.Select(p => (IReadOnlyList<Point2Double>)(Point2Double[])p.Clone()).ToArray();

    /// <summary>
    /// The points of every polygon moved by the matrix.
    /// </summary>
    public void Transform(Matrix3x2Double matrix)
    {
        VerifyNotFrozen();

        foreach (Point2Double[] polygon in this.polygons)
        {
            for (int i = 0; i < polygon.Length; ++i)
            {
                polygon[i] = matrix.Transform(polygon[i]);
            }
        }
    }

    /// <summary>
    /// The area that <paramref name="mode"/> makes of the two: in either, in both, in the first but
    /// not the second, or in exactly one.
    /// </summary>
    public static GeometryList Combine(GeometryList lhs, GeometryCombineMode mode, GeometryList rhs)
    {
        ArgumentNullException.ThrowIfNull(lhs);
        ArgumentNullException.ThrowIfNull(rhs);

        ClipType clipType = mode switch
        {
            GeometryCombineMode.Union => ClipType.Union,
            GeometryCombineMode.Intersect => ClipType.Intersection,
            GeometryCombineMode.Xor => ClipType.Xor,
            GeometryCombineMode.Exclude => ClipType.Difference,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode)),
        };

        PathsD result = Clipper.BooleanOp(clipType, lhs.ToPaths(), rhs.ToPaths(), FillRule.NonZero, clipPrecision);
        return FromPaths(result);
    }

    /// <summary>
    /// The outline of a set of pixel rectangles that do not overlap (such as the scans of a
    /// region), as polygons that follow the pixel edges.
    /// </summary>
    public static GeometryList FromNonOverlappingSortedScans(IEnumerable<RectInt32> scans)
    {
        ArgumentNullException.ThrowIfNull(scans);

        Paths64 rects = new();

        foreach (RectInt32 scan in scans)
        {
            if (scan.Width > 0 && scan.Height > 0)
            {
                rects.Add(Clipper.MakePath(new long[] { scan.Left, scan.Top, scan.Right, scan.Top, scan.Right, scan.Bottom, scan.Left, scan.Bottom }));
            }
        }

        if (rects.Count == 0)
        {
            return new GeometryList();
        }

        Paths64 outline = Clipper.Union(rects, FillRule.NonZero);
        List<Point2Double[]> polygons = outline.Select(path => path.Select(pt => new Point2Double(pt.X, pt.Y)).ToArray()).ToList();
        return new GeometryList(polygons);
    }

    /// <summary>
    /// Where the polygons' edges cross the horizontal line at <paramref name="sampleY"/>, left to
    /// right, each with its winding (+1 going down, -1 going up).
    /// </summary>
    internal static void GetCrossings(IEnumerable<Point2Double[]> polygons, double sampleY, List<(double X, int Winding)> crossings)
    {
        crossings.Clear();

        foreach (Point2Double[] polygon in polygons)
        {
            for (int i = 0; i < polygon.Length; ++i)
            {
                Point2Double a = polygon[i];
                Point2Double b = polygon[(i + 1) % polygon.Length];

                if ((a.Y <= sampleY && sampleY < b.Y) || (b.Y <= sampleY && sampleY < a.Y))
                {
                    double x = a.X + ((sampleY - a.Y) * (b.X - a.X) / (b.Y - a.Y));
                    crossings.Add((x, a.Y < b.Y ? 1 : -1));
                }
            }
        }

        crossings.Sort((p, q) => p.X.CompareTo(q.X));
    }

    /// <summary>
    /// The pixels inside <paramref name="clip"/> whose centre lies in the area, as runs one pixel
    /// high, top to bottom and left to right, with the runs of equal rows merged into taller
    /// rectangles.
    /// </summary>
    public IReadOnlyList<RectInt32> GetPixelScans(RectInt32 clip)
    {
        List<RectInt32> rows = new();
        List<(double X, int Winding)> crossings = new();

        for (int y = clip.Top; y < clip.Bottom; ++y)
        {
            double sampleY = y + 0.5;
            GetCrossings(this.polygons, sampleY, crossings);
            int winding = 0;
            double spanStart = 0;

            foreach ((double x, int w) in crossings)
            {
                int previous = winding;
                winding += w;

                if (previous == 0 && winding != 0)
                {
                    spanStart = x;
                }
                else if (previous != 0 && winding == 0)
                {
                    // Pixel i is in when its centre i + 0.5 lies in [spanStart, x).
                    int left = Math.Max(clip.Left, (int)Math.Ceiling(spanStart - 0.5));
                    int right = Math.Min(clip.Right, (int)Math.Ceiling(x - 0.5));

                    if (left < right)
                    {
                        rows.Add(new RectInt32(left, y, right - left, 1));
                    }
                }
            }
        }

        return ScansUtil.MergeRows(rows);
    }

    private PathsD ToPaths()
    {
        PathsD paths = new(this.polygons.Count);

        foreach (Point2Double[] polygon in this.polygons)
        {
            PathD path = new(polygon.Length);

            foreach (Point2Double pt in polygon)
            {
                path.Add(new PointD(pt.X, pt.Y));
            }

            paths.Add(path);
        }

        return paths;
    }

    private static GeometryList FromPaths(PathsD paths)
    {
        return new GeometryList(paths.Select(path => path.Select(pt => new Point2Double(pt.x, pt.y)).ToArray()).ToList());
    }

    private static double SignedArea(Point2Double[] polygon)
    {
        double area = 0;

        for (int i = 0; i < polygon.Length; ++i)
        {
            Point2Double a = polygon[i];
            Point2Double b = polygon[(i + 1) % polygon.Length];
            area += (a.X * b.Y) - (b.X * a.Y);
        }

        return area / 2;
    }

    private void VerifyNotFrozen()
    {
        if (this.isFrozen)
        {
            throw new InvalidOperationException($"this {nameof(GeometryList)} is frozen");
        }
    }
}
