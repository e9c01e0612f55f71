/*
 * Wraps a source geometry and exposes a simplified copy of it. When Direct2D geometry is
 * requested, the source's cached Direct2D resource is simplified into a new path geometry made
 * only of lines, or of lines and cubic curves when AllowCurves is set. Emptiness, infinity and
 * hollow segments are answered by the source, while curves are reported only when AllowCurves
 * permits them. The flattening tolerance is clamped to at least Geometry.MinFlatteningTolerance
 * before use.
 */
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System.Windows;
using System.Windows.Markup;
using PaintDotNet.Collections;

namespace PaintDotNet.UI.Media;

[ContentProperty("Geometry")]
public sealed class FlattenedGeometry
    : Geometry
{
    public FlattenedGeometry()
    {
    }

    public FlattenedGeometry(Geometry geometry)
    {
        Geometry = geometry;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new FlattenedGeometry();
    }

    private protected override void OnTrim()
    {
        Geometry?.Trim();

        base.OnTrim();
    }

    public override bool IsEmpty => Geometry.IsEmpty;
    public override bool IsInfinite => Geometry.IsInfinite;

    public override bool MayHaveCurves()
    {
        // With AllowCurves off the output holds only lines, so any curves in the source don't
        // matter.
        if (!AllowCurves)
        {
            return false;
        }

        return Geometry.MayHaveCurves();
    }

    public override bool MayHaveHollowSegments()
    {
        return Geometry.MayHaveHollowSegments();
    }

    private protected override Direct2D1.IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
    {
        return CreateDirect2DGeometry(services, worldTransform: null);
    }

    /// <summary>
    /// Applies the transform as part of the simplification instead of simplifying the untransformed
    /// geometry.
    /// </summary>
    private protected override Direct2D1.IGeometry CreateTransformedDirect2DGeometry(IServiceProvider services, in Matrix3x2Float transform)
    {
        return CreateDirect2DGeometry(services, transform);
    }

    private Direct2D1.IGeometry CreateDirect2DGeometry(
        IServiceProvider services, 
        in Matrix3x2Float? worldTransform)
    {
        var direct2DFactory = services.GetRequiredService<Direct2D1.IDirect2DFactory>();
        var resourceCache = services.GetRequiredService<IResourceCache>();
        var geometrySource = Geometry;
        // A FlatteningTolerance below Geometry.MinFlatteningTolerance is replaced by that minimum.
        var flatteningTolerance = Math.Max(FlatteningTolerance, Geometry.MinFlatteningTolerance);
        var allowCurves = AllowCurves;

        var resource = resourceCache.GetCachedOrCreateResource(geometrySource);
        var simplificationOption = allowCurves ? Direct2D1.GeometrySimplificationOption.CubicsAndLines : Direct2D1.GeometrySimplificationOption.Lines;

        var result = direct2DFactory.CreatePathGeometry();
        // Simplify writes every figure into the sink first, and the sink is then closed before it
        // is disposed so the path geometry is finished.
        using (var sink = result.Open())
        {
            resource.Simplify(sink, simplificationOption, worldTransform, (float)flatteningTolerance);
            sink.Close();
        }

        return result;
    }

    /// <summary>
    /// Never null: the setter rejects null, and the metadata coerces through
    /// Geometry.CoerceGeometryPropertyEmptyCallback with Geometry.Empty as the default.
    /// </summary>
    public Geometry Geometry
    {
        get => (Geometry)GetValue(GeometryProperty).NotNull();
        set => SetValue(GeometryProperty, value.NotNull());
    }

    public static readonly DependencyProperty GeometryProperty =
        DependencyProperty.Register(
            nameof(Geometry),
            typeof(Geometry),
            typeof(FlattenedGeometry),
            new PropertyMetadata(
                Geometry.Empty,
                propertyChangedCallback: null,
                Geometry.CoerceGeometryPropertyEmptyCallback));

    public bool AllowCurves
    {
        get => (bool)GetValue(AllowCurvesProperty).NotNull();
        set => SetValue(AllowCurvesProperty, BooleanUtil.GetBoxed(value));
    }

    public static readonly DependencyProperty AllowCurvesProperty =
        DependencyProperty.Register(
            nameof(AllowCurves),
            typeof(bool),
            typeof(FlattenedGeometry),
            new PropertyMetadata(BooleanUtil.GetBoxed(false)));

    /// <summary>
    /// Defaults to Geometry.StandardFlatteningTolerance; values below
    /// Geometry.MinFlatteningTolerance are raised to it when the Direct2D geometry is built.
    /// </summary>
    public double FlatteningTolerance
    {
        get => (double)GetValue(FlatteningToleranceProperty).NotNull();
        set => SetValue(FlatteningToleranceProperty, DoubleUtil.GetBoxed(value));
    }

    public static readonly DependencyProperty FlatteningToleranceProperty =
        DependencyProperty.Register(
            nameof(FlatteningTolerance),
            typeof(double),
            typeof(FlattenedGeometry),
            new PropertyMetadata(DoubleUtil.GetBoxed(Geometry.StandardFlatteningTolerance)));
}
