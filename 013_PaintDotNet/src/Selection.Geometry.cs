using PaintDotNet.Rendering;

namespace PaintDotNet;

/// <summary>
/// The selection as a GeometryList: the cached clipping mask, continuations given as geometry,
/// and the combine modes other than Replace.
/// </summary>
partial class Selection
{
    private GeometryList? cachedClippingMask;

    partial void OnGeometryChanged()
    {
        this.cachedClippingMask = null;
    }

    public void SetContinuation(GeometryList geometry, SelectionCombineMode combineMode)
    {
        SetContinuation(ToArrays(geometry.GetPolygonList()), combineMode);
    }

    partial void CombineGeometry(Point2Double[][] a, SelectionCombineMode mode, Point2Double[][] b, ref Point2Double[][]? result)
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
        result = ToArrays(combined.GetPolygonList());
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
}
