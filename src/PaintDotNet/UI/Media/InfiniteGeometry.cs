/*
 * Describes a geometry covering the entire plane, for places that need a region with no bounds.
 * Its Direct2D form is the factory's infinite geometry. Its overrides answer bounds, emptiness,
 * curve and containment queries directly without building any path.
 */
using System;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Windows;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Describes an infinitely large geometry.
/// </summary>
public sealed class InfiniteGeometry
    : Geometry
{
    private static readonly InfiniteGeometry instance = new InfiniteGeometry().EnsureFrozen();

    /// <summary>
    /// Gets an instance of <see cref="InfiniteGeometry"/>.
    /// </summary>
    public static Geometry Instance
    {
        get
        {
            // Builds a fresh frozen object if the static field has not been set yet, such as
            // during the type's static initialization.
            return instance ?? new InfiniteGeometry().EnsureFrozen();
        }
    }

    public InfiniteGeometry()
    {
    }

    protected override Freezable CreateInstanceCore()
    {
        return new InfiniteGeometry();
    }

    /// <summary>
    /// Does nothing for this type.
    /// </summary>
    private protected override void OnTrim()
    {
    }

    private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
    {
        IDirect2DFactory factory = services.GetRequiredService<IDirect2DFactory>();
        return factory.CreateInfiniteGeometry();
    }

    public override RectDouble Bounds
    {
        get
        {
            return RectDouble.Infinite;
        }
    }

    public override bool IsEmpty
    {
        get
        {
            return false;
        }
    }

    public override bool IsInfinite
    {
        get
        {
            return true;
        }
    }

    public override bool MayHaveCurves()
    {
        return false;
    }

    public override bool MayHaveHollowSegments()
    {
        return false;
    }

    /// <summary>
    /// Every point and every other geometry lies inside, so both FillContains overloads return true
    /// regardless of tolerance.
    /// </summary>
    private protected override bool FillContains(Point2Double hitPoint, double? tolerance)
    {
        return true;
    }

    private protected override bool FillContains(Geometry geometry, double? tolerance)
    {
        return true;
    }
}
