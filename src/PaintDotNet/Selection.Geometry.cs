using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// The selection as a GeometryList: the cached clipping mask, continuations given as geometry,
/// and the combine modes other than Replace.
/// </summary>
partial class Selection
{
    private GeometryList? cachedClippingMask;
    private GeometryList? cachedClippingMaskSnappedByEpsilon;

    /// <summary>
    /// How near a coordinate must be to a whole number to be taken as that number.
    /// </summary>
    private const double SnapEpsilon = 1e-4;

    partial void OnGeometryChanged()
    {
        this.cachedClippingMask = null;
        this.cachedClippingMaskSnappedByEpsilon = null;
    }

    public void SetContinuation(GeometryList geometry, SelectionCombineMode combineMode)
    {
        SetContinuation(ToArrays(geometry.GetPolygonList()), combineMode);
    }

    private static Point2Double[][] CombineGeometry(Point2Double[][] a, SelectionCombineMode mode, Point2Double[][] b)
    {
        GeometryCombineMode geometryMode = mode switch
        {
            SelectionCombineMode.Union => GeometryCombineMode.Union,
            SelectionCombineMode.Exclude => GeometryCombineMode.Exclude,
            SelectionCombineMode.Intersect => GeometryCombineMode.Intersect,
            SelectionCombineMode.Xor => GeometryCombineMode.Xor,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode)),
        };

        GeometryList combined = GeometryList.Combine(new GeometryList(a, false), geometryMode, new GeometryList(b, false));
        return ToArrays(combined.GetPolygonList());
    }

    private static Point2Double[][] ToArrays(IReadOnlyList<IReadOnlyList<Point2Double>> polygons)
        => polygons.Select(polygon => polygon.ToArray()).ToArray();

    /// <summary>
    /// The selected area as geometry, kept until the selection changes.
    /// </summary>
    public GeometryList GetCachedClippingMask()
    {
        return this.cachedClippingMask ??= new GeometryList(GetPolygons(), false).EnsureFrozen();
    }

    /// <summary>
    /// The selection's outline as geometry, kept until the selection changes; the same polygons
    /// as the clipping mask.
    /// </summary>
    public GeometryList GetCachedGeometryList() => GetCachedClippingMask();

    /// <summary>
    /// The clipping mask with every coordinate within a small epsilon of a whole number moved onto
    /// it, so that rounding noise (such as 2.99999 after a transform) does not grow the integer
    /// bounds by a pixel. Kept until the selection changes.
    /// </summary>
    public GeometryList GetCachedClippingMaskSnappedByEpsilon()
    {
        return this.cachedClippingMaskSnappedByEpsilon ??= new GeometryList(
            GetPolygons().Select(polygon => polygon.Select(SnapByEpsilon).ToArray()).ToArray(),
            false).EnsureFrozen();
    }

    private static Point2Double SnapByEpsilon(Point2Double point)
        => new Point2Double(SnapByEpsilon(point.X), SnapByEpsilon(point.Y));

    private static double SnapByEpsilon(double value)
    {
        double rounded = Math.Round(value);
        return Math.Abs(value - rounded) <= SnapEpsilon ? rounded : value;
    }
}
