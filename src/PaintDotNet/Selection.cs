using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// The selection of a workspace: the polygons of a committed area, a continuation being drawn
/// (combined with it by a SelectionCombineMode when committed), and an interim transform applied
/// on top of both until it is committed. Changes made inside UseChangeScope raise one Changed
/// event at its end. The clipping mask, as a GeometryList, is in Selection.Geometry.cs.
/// </summary>
internal sealed partial class Selection
{
    private Point2Double[][] basePolygons = Array.Empty<Point2Double[]>();
    private Point2Double[][] continuationPolygons = Array.Empty<Point2Double[]>();
    private SelectionCombineMode continuationCombineMode = SelectionCombineMode.Replace;
    private Matrix3x2Double interimTransform = Matrix3x2Double.Identity;
    private int changeScopeDepth;
    private bool changedInScope;

    public event EventHandler? Changing;

    public event EventHandler? Changed;

    public bool IsEmpty => this.basePolygons.Length == 0 && this.continuationPolygons.Length == 0;

    public SelectionCombineMode ContinuationCombineMode => this.continuationCombineMode;

    public IDisposable UseChangeScope()
    {
        if (this.changeScopeDepth++ == 0)
        {
            this.changedInScope = false;
            this.Changing?.Invoke(this, EventArgs.Empty);
        }

        return new ChangeScope(this);
    }

    private sealed class ChangeScope(Selection owner) : IDisposable
    {
        private Selection? owner = owner;

        public void Dispose()
        {
            Selection? selection = this.owner;
            this.owner = null;

            if (selection is not null && --selection.changeScopeDepth == 0 && selection.changedInScope)
            {
                selection.Changed?.Invoke(selection, EventArgs.Empty);
            }
        }
    }

    private void OnChanged()
    {
        OnGeometryChanged();

        if (this.changeScopeDepth > 0)
        {
            this.changedInScope = true;
        }
        else
        {
            this.Changing?.Invoke(this, EventArgs.Empty);
            this.Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    partial void OnGeometryChanged();

    public SelectionData Save()
    {
        return new SelectionData(this.basePolygons, this.continuationPolygons, this.continuationCombineMode, this.interimTransform);
    }

    public void Restore(SelectionData data)
    {
        this.basePolygons = data.BasePolygons;
        this.continuationPolygons = data.ContinuationPolygons;
        this.continuationCombineMode = data.ContinuationCombineMode;
        this.interimTransform = data.InterimTransform;
        OnChanged();
    }

    /// <summary>
    /// Selects nothing, with no transform.
    /// </summary>
    public void Reset()
    {
        this.basePolygons = Array.Empty<Point2Double[]>();
        this.continuationPolygons = Array.Empty<Point2Double[]>();
        this.continuationCombineMode = SelectionCombineMode.Replace;
        this.interimTransform = Matrix3x2Double.Identity;
        OnChanged();
    }

    /// <summary>
    /// Sets the continuation to the given polygons (the caller gives up the arrays).
    /// </summary>
    public void SetContinuation(Point2Double[][] polygons, SelectionCombineMode combineMode)
    {
        this.continuationPolygons = polygons;
        this.continuationCombineMode = combineMode;
        OnChanged();
    }

    public void SetContinuation(RectDouble rect, SelectionCombineMode combineMode)
    {
        Point2Double[] polygon =
        [
            new Point2Double(rect.Left, rect.Top),
            new Point2Double(rect.Right, rect.Top),
            new Point2Double(rect.Right, rect.Bottom),
            new Point2Double(rect.Left, rect.Bottom),
        ];

        SetContinuation(rect.HasArea ? [polygon] : Array.Empty<Point2Double[]>(), combineMode);
    }

    /// <summary>
    /// Combines the continuation into the committed area. Replace takes the continuation as it is;
    /// the other modes are worked out on the geometry (Selection.Geometry.cs).
    /// </summary>
    public void CommitContinuation()
    {
        this.basePolygons = Combine(this.basePolygons, this.continuationCombineMode, this.continuationPolygons);
        this.continuationPolygons = Array.Empty<Point2Double[]>();
        this.continuationCombineMode = SelectionCombineMode.Replace;
        OnChanged();
    }

    private Point2Double[][] Combine(Point2Double[][] a, SelectionCombineMode mode, Point2Double[][] b)
    {
        if (mode == SelectionCombineMode.Replace || a.Length == 0 && mode == SelectionCombineMode.Union)
        {
            return b;
        }

        if (b.Length == 0 && mode != SelectionCombineMode.Intersect)
        {
            return a;
        }

        return CombineGeometry(a, mode, b);
    }

    public Matrix3x2Double GetInterimTransform() => this.interimTransform;

    public void SetInterimTransform(Matrix3x2Double transform)
    {
        this.interimTransform = transform;
        OnChanged();
    }

    /// <summary>
    /// Applies the interim transform to the polygons and resets it to the identity.
    /// </summary>
    public void CommitInterimTransform()
    {
        if (!this.interimTransform.IsIdentity)
        {
            this.basePolygons = Transform(this.basePolygons, this.interimTransform);
            this.continuationPolygons = Transform(this.continuationPolygons, this.interimTransform);
        }

        this.interimTransform = Matrix3x2Double.Identity;
        OnChanged();
    }

    private static Point2Double[][] Transform(Point2Double[][] polygons, Matrix3x2Double matrix)
        => polygons.Select(polygon => polygon.Select(pt => matrix.Transform(pt)).ToArray()).ToArray();

    /// <summary>
    /// The selected area's polygons: the continuation combined in and the interim transform applied.
    /// </summary>
    public Point2Double[][] GetPolygons()
    {
        Point2Double[][] combined = this.continuationPolygons.Length == 0
            ? this.basePolygons
            : Combine(this.basePolygons, this.continuationCombineMode, this.continuationPolygons);

        return this.interimTransform.IsIdentity ? combined : Transform(combined, this.interimTransform);
    }

    public RectDouble GetBoundsF()
    {
        Point2Double[][] polygons = GetPolygons();

        if (polygons.All(p => p.Length == 0))
        {
            return RectDouble.Empty;
        }

        double left = polygons.SelectMany(p => p).Min(pt => pt.X);
        double top = polygons.SelectMany(p => p).Min(pt => pt.Y);
        double right = polygons.SelectMany(p => p).Max(pt => pt.X);
        double bottom = polygons.SelectMany(p => p).Max(pt => pt.Y);
        return RectDouble.FromEdges(left, top, right, bottom);
    }

    /// <summary>
    /// The pixels the selection touches, rounded out to whole pixels.
    /// </summary>
    public RectInt32 GetBounds() => GetBoundsF().Int32Bound;

    /// <summary>
    /// The selected pixels within clip, as runs one pixel high, top to bottom and left to right.
    /// A pixel is selected when its centre lies inside the polygons (nonzero winding rule).
    /// </summary>
    public List<RectInt32> GetPixelScans(RectInt32 clip)
    {
        Point2Double[][] polygons = GetPolygons();
        List<RectInt32> scans = new();
        List<(double X, int Winding)> crossings = new();

        for (int y = clip.Top; y < clip.Bottom; ++y)
        {
            GeometryList.GetCrossings(polygons, y + 0.5, crossings);
            int winding = 0;

            for (int i = 0; i < crossings.Count; ++i)
            {
                int previous = winding;
                winding += crossings[i].Winding;

                if (previous == 0 && winding != 0)
                {
                    // The span runs from this crossing to the one where the winding returns to 0.
                    double spanStart = crossings[i].X;
                    int j = i + 1;

                    for (; j < crossings.Count; ++j)
                    {
                        winding += crossings[j].Winding;

                        if (winding == 0)
                        {
                            break;
                        }
                    }

                    double spanEnd = j < crossings.Count ? crossings[j].X : double.PositiveInfinity;
                    i = j;

                    // Pixels whose centre x + 0.5 lies in [spanStart, spanEnd).
                    int left = Math.Max(clip.Left, (int)Math.Ceiling(spanStart - 0.5));
                    int right = (int)Math.Min(clip.Right, Math.Ceiling(spanEnd - 0.5));

                    if (right > left)
                    {
                        scans.Add(new RectInt32(left, y, right - left, 1));
                    }
                }
            }
        }

        return scans;
    }
}
