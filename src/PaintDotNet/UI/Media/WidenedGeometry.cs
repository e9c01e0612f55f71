/*
 * Produces a freezable geometry whose shape is the outline you get by stroking an inner geometry
 * with a given thickness, an optional stroke style and a flattening tolerance. The four inputs are
 * dependency properties that are read fresh each time a Direct2D geometry is built. The
 * untransformed and transformed creation overrides both lead into one private builder. That
 * builder widens the resource-cached Direct2D form of the inner geometry into a new path geometry.
 * IsEmpty and IsInfinite are worked out from the inner geometry and the thickness alone, without
 * building anything.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Windows;
using System.Windows.Markup;
using Matrix3x2Float = PaintDotNet.Rendering.Matrix3x2Float;
using IGeometry = PaintDotNet.Direct2D1.IGeometry;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Lets markup nest a child geometry element directly and have it assigned to Geometry.
/// </summary>
[ContentProperty(nameof(Geometry))]
public sealed class WidenedGeometry : Geometry
{
    /// <summary>
    /// Defaults to the shared empty geometry and uses the base class's coerce callback for
    /// geometry-valued properties, so a default-constructed instance has an inner geometry to
    /// widen.
    /// </summary>
    public static readonly DependencyProperty GeometryProperty =
        DependencyProperty.Register(
            nameof(Geometry),
            typeof(Geometry),
            typeof(WidenedGeometry),
            new PropertyMetadata(
                defaultValue: UI.Media.Geometry.Empty,
                propertyChangedCallback: null,
                coerceValueCallback: UI.Media.Geometry.CoerceGeometryPropertyEmptyCallback
                ));

    public Geometry Geometry
    {
        get => (Geometry)GetValue(GeometryProperty).NotNull("GetValue(GeometryProperty)")!;
        set => SetValue(GeometryProperty, value.NotNull());
    }

    /// <summary>
    /// Null by default; CreateDirect2DGeometry resolves it through the resource cache's
    /// SafeGetCachedOrCreateResource rather than the plain lookup used for the inner geometry.
    /// </summary>
    public static readonly DependencyProperty StrokeStyleProperty =
        DependencyProperty.Register(
            nameof(StrokeStyle),
            typeof(StrokeStyle),
            typeof(WidenedGeometry),
            new PropertyMetadata(
                defaultValue: null,
                propertyChangedCallback: null
                ));

    public StrokeStyle? StrokeStyle
    {
        get => (StrokeStyle?)GetValue(StrokeStyleProperty);
        set => SetValue(StrokeStyleProperty, value);
    }

    /// <summary>
    /// Defaults to 1.0. A value of zero or less makes IsEmpty true, an infinite value makes
    /// IsInfinite true for a non-empty inner geometry, and the value is narrowed to float when
    /// widening.
    /// </summary>
    public static readonly DependencyProperty ThicknessProperty =
        DependencyProperty.Register(
            nameof(Thickness),
            typeof(double),
            typeof(WidenedGeometry),
            new PropertyMetadata(
                defaultValue: DoubleUtil.GetBoxed(1.0),
                propertyChangedCallback: null
                ));

    public double Thickness
    {
        get => (double)GetValue(ThicknessProperty).NotNull("GetValue(ThicknessProperty)")!;
        set => SetValue(ThicknessProperty, value.GetBoxed());
    }

    /// <summary>
    /// Any value below MinFlatteningTolerance, including zero or a negative number, is raised to
    /// that minimum when the Direct2D geometry is built.
    /// </summary>
    public static readonly DependencyProperty FlatteningToleranceProperty =
        DependencyProperty.Register(
            nameof(FlatteningTolerance),
            typeof(double),
            typeof(WidenedGeometry),
            new PropertyMetadata(
                defaultValue: DoubleUtil.GetBoxed(UI.Media.Geometry.StandardFlatteningTolerance),
                propertyChangedCallback: null
                ));

    public double FlatteningTolerance
    {
        get => (double)GetValue(FlatteningToleranceProperty).NotNull("GetValue(FlatteningToleranceProperty)")!;
        set => SetValue(FlatteningToleranceProperty, value.GetBoxed());
    }

    public WidenedGeometry()
    {
    }

    public WidenedGeometry(Geometry? geometry)
    {
        Geometry = geometry!;
    }

    public WidenedGeometry(Geometry? geometry, double thickness)
    {
        Geometry = geometry!;
        Thickness = thickness;
    }

    public WidenedGeometry(
        Geometry? geometry,
        double thickness,
        StrokeStyle? strokeStyle)
    {
        Geometry = geometry!;
        Thickness = thickness;
        StrokeStyle = strokeStyle;
    }

    /// <summary>
    /// Trims the inner geometry first and then lets the base class trim its own state.
    /// </summary>
    private protected override void OnTrim()
    {
        Geometry.Trim();
        base.OnTrim();
    }

    protected override Freezable CreateInstanceCore() => new WidenedGeometry();

    /// <summary>
    /// Widening nothing, or stroking with no width, yields no area. For example, a non-empty
    /// ellipse with Thickness -2 reports empty.
    /// </summary>
    public override bool IsEmpty
    {
        get
        {
            if (Geometry.IsEmpty)
            {
                return true;
            }

            if (Thickness <= 0.0)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Two cases give an unbounded result. An infinite thickness around any non-empty shape is
    /// infinite, and a positive thickness around an infinite shape is infinite too. An infinite
    /// shape with thickness 0 is not, and a NaN thickness fails both checks and returns false.
    /// </summary>
    public override bool IsInfinite
    {
        get
        {
            var geo = Geometry;
            var thick = Thickness;

            if (double.IsInfinity(thick))
            {
                if (!geo.IsEmpty)
                {
                    return true;
                }
            }

            if (thick > 0.0)
            {
                if (geo.IsInfinite)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public override bool MayHaveCurves()
    {
        return Geometry.MayHaveCurves();
    }

    public override bool MayHaveHollowSegments()
    {
        // Widen may fill in everything, so we need to denote this as false.
        return false;
    }

    private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
    {
        return CreateDirect2DGeometry(services, null);
    }

    private protected override IGeometry CreateTransformedDirect2DGeometry(
        IServiceProvider services,
        in Matrix3x2Float transform)
    {
        return CreateDirect2DGeometry(services, transform);
    }

    /// <summary>
    /// Both creation paths end here, with a null transform standing for "untransformed". The
    /// transform is handed to Widen instead of being applied to the finished outline. Each call
    /// returns a newly created path geometry, which belongs to the caller.
    /// </summary>
    private IGeometry CreateDirect2DGeometry(
        IServiceProvider services,
        in Matrix3x2Float? worldTransform)
    {
        var direct2DFactory = services.GetRequiredService<Direct2D1.IDirect2DFactory>();
        var resourceCache = services.GetRequiredService<IResourceCache>();

        var geo = Geometry;
        var dstrokeStyle = StrokeStyle;
        var dthickness = Thickness;

        // Example: a FlatteningTolerance of 0 becomes MinFlatteningTolerance, so Widen always gets
        // a tolerance no smaller than that floor.
        var dtolerance = Math.Max(FlatteningTolerance, UI.Media.Geometry.MinFlatteningTolerance);

        // The inner geometry's Direct2D form comes from the resource cache keyed on the geometry
        // object, so repeated builds can reuse it instead of re-creating it.
        var geometry = resourceCache.GetCachedOrCreateResource<IGeometry>(geo);
        var strokeStyle = resourceCache.SafeGetCachedOrCreateResource(dstrokeStyle);

        var pathGeometry = direct2DFactory.CreatePathGeometry();

        using (var sink = pathGeometry.Open())
        {
            geometry.Widen(
                sink,
                (float)dthickness,
                strokeStyle,
                in worldTransform,
                (float)dtolerance
                );
            // The sink is closed before the using block disposes it and before the path geometry
            // is returned, so callers only ever receive a completed geometry.
            sink.Close();
        }

        return pathGeometry;
    }
}
