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
        SetContinuation(geometry.GetPolygonList(), combineMode);
    }

    partial void CombineGeometry(Point2Double[][] a, SelectionCombineMode mode, Point2Double[][] b, ref Point2Double[][]? result)
    {
        GeometryList combined = GeometryList.Combine(new GeometryList(a, true), mode, new GeometryList(b, true));
        result = combined.GetPolygonList();
    }

    /// <summary>
    /// The selected area as geometry, kept until the selection changes.
    /// </summary>
    public GeometryList GetCachedClippingMask()
    {
        return this.cachedClippingMask ??= new GeometryList(GetPolygons(), true);
    }
}
