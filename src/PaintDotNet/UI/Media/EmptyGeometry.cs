/*
 * Represents a geometry with no area. It reports empty bounds, never contains a point or another
 * geometry, and reports no curves or hollow segments. Its Direct2D form is an empty geometry built
 * by the factory that the service provider supplies, and a shared frozen instance is exposed
 * through Instance.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Windows;

namespace PaintDotNet.UI.Media;

public sealed class EmptyGeometry
    : Geometry
{
    /// <summary>
    /// Falls back to building a new frozen instance if the static field is still null, so callers
    /// never receive null.
    /// </summary>
    public static Geometry Instance => instance ?? new EmptyGeometry().EnsureFrozen();

    private static readonly EmptyGeometry instance = new EmptyGeometry().EnsureFrozen();

    public EmptyGeometry()
    {
    }

    protected override Freezable CreateInstanceCore()
    {
        return new EmptyGeometry();
    }

    private protected override void OnTrim()
    {
    }

    private protected override Direct2D1.IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
    {
        var direct2DFactory = services.GetRequiredService<IDirect2DFactory>();

        return direct2DFactory.CreateEmptyGeometry();
    }

    public override RectDouble Bounds => RectDouble.Empty;

    public override bool IsEmpty => true;

    public override bool IsInfinite => false;

    public override bool MayHaveCurves()
    {
        return false;
    }
    
    public override bool MayHaveHollowSegments()
    {
        return false;
    }

    private protected override bool FillContains(Point2Double hitPoint, double? tolerance)
    {
        return false;
    }

    private protected override bool FillContains(Geometry geometry, double? tolerance)
    {
        return false;
    }
}
