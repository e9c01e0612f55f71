using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Base of the shapes of the UI layer. A geometry is a freezable resource that turns into a
/// Direct2D geometry (its untransformed shape, then its Transform on top); the cheap questions
/// (empty, infinite, bounds of simple shapes) are answered by the subclasses without Direct2D.
/// </summary>
public abstract partial class Geometry
    : DependencyResource,
      IResourceProvider<IGeometry>
{
    /// <summary>
    /// The flattening tolerance Direct2D uses by default, in device-independent pixels.
    /// </summary>
    public const double StandardFlatteningTolerance = 0.25;

    /// <summary>
    /// The smallest tolerance handed to Direct2D; smaller values make flattening produce a huge
    /// number of segments for no visible gain.
    /// </summary>
    public const double MinFlatteningTolerance = 0.0001;

    public static Geometry Empty => EmptyGeometry.Instance;

    public static Geometry Infinite => InfiniteGeometry.Instance;

    /// <summary>
    /// Coerces a null geometry property value to <see cref="Empty"/>, so readers never see null.
    /// </summary>
    internal static readonly CoerceValueCallback CoerceGeometryPropertyEmptyCallback =
        (target, baseValue) => baseValue ?? Empty;

    /// <summary>
    /// Coerces a null geometry property value to <see cref="Infinite"/>: for clips, "no geometry"
    /// means nothing is clipped away.
    /// </summary>
    internal static readonly CoerceValueCallback CoerceGeometryPropertyInfiniteCallback =
        (target, baseValue) => baseValue ?? Infinite;

    public static readonly DependencyProperty TransformProperty =
        DependencyProperty.Register(
            nameof(Transform),
            typeof(Transform),
            typeof(Geometry),
            new PropertyMetadata(
                Transform.Identity,
                propertyChangedCallback: null,
                Transform.CoerceTransformPropertyCallback));

    private protected Geometry()
    {
    }

    public new Geometry Clone()
    {
        return (Geometry)base.Clone();
    }

    public new Geometry CloneCurrentValue()
    {
        return (Geometry)base.CloneCurrentValue();
    }

    /// <summary>
    /// Never null: a null value is coerced to the identity transform.
    /// </summary>
    public Transform Transform
    {
        get => (Transform)GetValue(TransformProperty);
        set => SetValue(TransformProperty, value);
    }

    public abstract bool IsEmpty { get; }

    public abstract bool IsInfinite { get; }

    /// <summary>
    /// False only when the geometry is sure to hold straight lines alone.
    /// </summary>
    public abstract bool MayHaveCurves();

    /// <summary>
    /// False only when every segment is sure to be filled (no unfilled or open figures).
    /// </summary>
    public abstract bool MayHaveHollowSegments();

    /// <summary>
    /// The axis-aligned bounds of the fill, with the Transform applied. Subclasses answer the
    /// simple cases themselves; the general case is measured on the Direct2D geometry.
    /// </summary>
    public virtual RectDouble Bounds
    {
        get
        {
            if (this.IsEmpty)
            {
                return RectDouble.Empty;
            }

            if (this.IsInfinite)
            {
                return RectDouble.Infinite;
            }

            return ComputeBoundsWithDirect2D();
        }
    }

    /// <summary>
    /// The exact bounds of this geometry after <paramref name="matrix"/>, when it can be had
    /// without building the Direct2D geometry; null when the caller must take the slow path.
    /// </summary>
    internal virtual RectDouble? TryGetFastSimpleBoundsTransform(in Matrix3x2Double matrix)
    {
        if (this.IsEmpty)
        {
            return RectDouble.Empty;
        }

        if (this.IsInfinite)
        {
            return RectDouble.Infinite;
        }

        return null;
    }

    /// <summary>
    /// Releases what the geometry caches; container geometries trim their children first.
    /// </summary>
    public void Trim()
    {
        OnTrim();
    }

    private protected virtual void OnTrim()
    {
        ReleaseCachedDirect2DGeometry();
    }

    public bool FillContains(Point2Double hitPoint)
    {
        return FillContains(hitPoint, null);
    }

    public bool FillContains(Geometry geometry)
    {
        return FillContains(geometry, null);
    }

    public double GetArea()
    {
        return GetArea(null);
    }

    public double GetLength()
    {
        return GetLength(null);
    }

    private protected virtual bool FillContains(Point2Double hitPoint, double? tolerance)
    {
        if (this.IsEmpty)
        {
            return false;
        }

        if (this.IsInfinite)
        {
            return true;
        }

        return FillContainsWithDirect2D(hitPoint, tolerance);
    }

    private protected virtual bool FillContains(Geometry geometry, double? tolerance)
    {
        if (this.IsEmpty || geometry.IsEmpty)
        {
            return false;
        }

        if (this.IsInfinite)
        {
            return true;
        }

        return FillContainsWithDirect2D(geometry, tolerance);
    }

    private protected virtual double GetArea(double? tolerance)
    {
        if (this.IsEmpty)
        {
            return 0.0;
        }

        if (this.IsInfinite)
        {
            return double.PositiveInfinity;
        }

        return GetAreaWithDirect2D(tolerance);
    }

    private protected virtual double GetLength(double? tolerance)
    {
        if (this.IsEmpty)
        {
            return 0.0;
        }

        if (this.IsInfinite)
        {
            return double.PositiveInfinity;
        }

        return GetLengthWithDirect2D(tolerance);
    }

    /// <summary>
    /// Builds the Direct2D geometry of the shape alone, without <see cref="Transform"/>.
    /// </summary>
    private protected abstract IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services);

    /// <summary>
    /// Builds the Direct2D geometry with <paramref name="transform"/> applied. By default the
    /// untransformed geometry is wrapped in a transformed geometry; subclasses that can apply the
    /// transform while building (flattening, outlining) do so to measure in the final space.
    /// </summary>
    private protected virtual IGeometry CreateTransformedDirect2DGeometry(IServiceProvider services, in Matrix3x2Float transform)
    {
        IDirect2DFactory factory = services.GetRequiredService<IDirect2DFactory>();
        using IGeometry untransformed = CreateUntransformedDirect2DGeometry(services);
        return factory.CreateTransformedGeometry(untransformed, transform);
    }

    /// <summary>
    /// The Direct2D geometry of this object with its Transform applied.
    /// </summary>
    internal IGeometry CreateDirect2DGeometry(IServiceProvider services)
    {
        Transform transform = this.Transform;
        return transform.IsIdentity
            ? CreateUntransformedDirect2DGeometry(services)
            : CreateTransformedDirect2DGeometry(services, (Matrix3x2Float)transform.Value);
    }

    #region IResourceProvider

    ResourceID IResourceProvider.ResourceID => this.ID;

    long IResourceProvider.ResourceVersion => this.Version;

    IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
    {
        return CreateDirect2DGeometry(services);
    }

    /// <summary>
    /// Direct2D geometries are immutable, so a changed geometry is always built again.
    /// </summary>
    bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
    {
        return false;
    }

    void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
    {
        throw new NotSupportedException();
    }

    #endregion
}
