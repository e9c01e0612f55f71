/*
 * Describes vector paths as dependency-property objects and turns them into Direct2D geometries. A
 * PathGeometry holds PathFigures, and each PathFigure holds a start point and PathSegments.
 * Streaming runs PathGeometry.StreamToDirect2D, then PathFigure.Stream for each figure, then
 * PathSegment.Stream and OnStream for each segment; each segment's end point becomes the next
 * segment's start point. OutlinedGeometry wraps any other Geometry and writes the outline of that
 * geometry's Direct2D resource into a new path geometry. Text path data is parsed by WPF's own
 * parser and then converted, and PointCollection moves point data between single and double
 * precision. Every Direct2D sink here is opened, written, closed and disposed, in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Numerics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media;

/// <summary>
/// Geometry whose Direct2D form is the outline of the wrapped Geometry, built with the flattening
/// tolerance held in FlatteningTolerance.
/// </summary>
[ContentProperty("Geometry")]
public sealed class OutlinedGeometry : Geometry
{
    public OutlinedGeometry()
    {
    }

    public OutlinedGeometry(Geometry geometry)
    {
        this.Geometry = geometry;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new OutlinedGeometry();
    }

    /// <summary>
    /// Trims the wrapped geometry first and then this object, so that trimming reaches the whole
    /// tree.
    /// </summary>
    private protected override void OnTrim()
    {
        this.Geometry.Trim();
        base.OnTrim();
    }

    /// <summary>
    /// Emptiness and infiniteness come straight from the wrapped geometry, because the outline
    /// covers the same region.
    /// </summary>
    public override bool IsEmpty
    {
        get
        {
            return this.Geometry.IsEmpty;
        }
    }

    public override bool IsInfinite
    {
        get
        {
            return this.Geometry.IsInfinite;
        }
    }

    public override bool MayHaveCurves()
    {
        return this.Geometry.MayHaveCurves();
    }

    /// <summary>
    /// Returns false whatever the wrapped geometry contains, unlike MayHaveCurves, which asks the
    /// wrapped geometry.
    /// </summary>
    public override bool MayHaveHollowSegments()
    {
        return false;
    }

    /// <summary>
    /// Passes a null world transform, so the outline is computed in the geometry's own coordinate
    /// space.
    /// </summary>
    private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
    {
        Nullable<Matrix3x2Float> nullable = default(Matrix3x2Float?);
        return this.CreateDirect2DGeometry(services, in nullable);
    }

    /// <summary>
    /// Wraps the transform in a nullable so that the transformed and untransformed paths share
    /// CreateDirect2DGeometry and differ only in the world transform given to Outline.
    /// </summary>
    private protected override IGeometry CreateTransformedDirect2DGeometry(IServiceProvider services, in Matrix3x2Float transform)
    {
        IServiceProvider services2 = services;
        Nullable<Matrix3x2Float> nullable = new Nullable<Matrix3x2Float>(transform);
        return this.CreateDirect2DGeometry(services2, in nullable);
    }

    /// <summary>
    /// Fetches the wrapped geometry's Direct2D resource, opens a new path geometry, and has Outline
    /// write into its sink. The filled path geometry is returned to the caller, and a new one is
    /// created on every call.
    /// </summary>
    private IGeometry CreateDirect2DGeometry(IServiceProvider services, in Matrix3x2Float? worldTransform)
    {
        IDirect2DFactory requiredService = services.GetRequiredService<IDirect2DFactory>();
        IResourceCache requiredService2 = services.GetRequiredService<IResourceCache>();
        Geometry geometry = this.Geometry;
        // A tolerance below Geometry.MinFlatteningTolerance is raised to that minimum, so zero or
        // a negative value never reaches Outline. For example, a FlatteningTolerance of 0 becomes
        // MinFlatteningTolerance.
        double num = Math.Max(this.FlatteningTolerance, Geometry.MinFlatteningTolerance);
        // The child's Direct2D geometry is looked up in the resource cache under the child
        // Geometry object, so repeated outlines of the same child can reuse one resource.
        IGeometry cachedOrCreateResource = requiredService2.GetCachedOrCreateResource<IGeometry>(geometry);
        IPathGeometry pathGeometry = requiredService.CreatePathGeometry();
        IGeometrySink geometrySink = pathGeometry.Open();

        try
        {
            // The tolerance is narrowed to float here because the Direct2D call takes single
            // precision. Close must come after Outline has finished writing.
            cachedOrCreateResource.Outline(geometrySink, worldTransform, new float?((float)num));
            geometrySink.Close();
        }
        finally
        {
            // Disposing in finally releases the sink even when Outline throws; in that case Close
            // is skipped and the exception propagates.
            geometrySink.Dispose();
        }

        return pathGeometry;
    }

    /// <summary>
    /// Defaults to Geometry.Empty and runs Geometry.CoerceGeometryPropertyEmptyCallback on each
    /// value.
    /// </summary>
    public static readonly DependencyProperty GeometryProperty = DependencyProperty.Register("Geometry", typeof(Geometry), typeof(OutlinedGeometry), new PropertyMetadata(Geometry.Empty, null, Geometry.CoerceGeometryPropertyEmptyCallback));

    /// <summary>
    /// Defaults to Geometry.StandardFlatteningTolerance; the value is boxed through DoubleUtil, as
    /// the setter does.
    /// </summary>
    public static readonly DependencyProperty FlatteningToleranceProperty = DependencyProperty.Register("FlatteningTolerance", typeof(double), typeof(OutlinedGeometry), new PropertyMetadata(DoubleUtil.GetBoxed(Geometry.StandardFlatteningTolerance)));

    public Geometry Geometry
    {
        get
        {
            return (Geometry)this.GetValue(OutlinedGeometry.GeometryProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(OutlinedGeometry.GeometryProperty, value.NotNull<Geometry>());
        }
    }

    public double FlatteningTolerance
    {
        get
        {
            return (double)this.GetValue(OutlinedGeometry.FlatteningToleranceProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(OutlinedGeometry.FlatteningToleranceProperty, DoubleUtil.GetBoxed(value));
        }
    }
}

/// <summary>
/// One connected run of segments that starts at StartPoint and may be filled and closed;
/// PathGeometry streams it into a Direct2D sink.
/// </summary>
[ContentProperty("Segments")]
public sealed class PathFigure : DependencyResource
{
    public PathFigure()
    {
        // The Segments property defaults to null, so every constructor assigns a collection to
        // give the figure a usable Segments value.
        this.Segments = new PathSegmentCollection();
    }

    public PathFigure(Point2Double start)
    {
        this.StartPoint = start;
        this.Segments = new PathSegmentCollection();
    }

    public PathFigure(Point2Double start, IEnumerable<PathSegment> segments)
    {
        this.StartPoint = start;
        this.Segments = new PathSegmentCollection(segments);
    }

    public PathFigure(Point2Double start, IEnumerable<PathSegment> segments, bool closed)
    {
        this.StartPoint = start;
        this.Segments = new PathSegmentCollection(segments);
        this.IsClosed = closed;
    }

    /// <summary>
    /// Leaves IsClosed at its default of false; the overload that takes a bool sets it.
    /// </summary>
    public PathFigure(Point2Double start, params ReadOnlySpan<PathSegment> segments)
    {
        this.StartPoint = start;
        this.Segments = new PathSegmentCollection(segments);
    }

    public PathFigure(Point2Double start, ReadOnlySpan<PathSegment> segments, bool closed)
    {
        this.StartPoint = start;
        this.Segments = new PathSegmentCollection(segments);
        this.IsClosed = closed;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new PathFigure();
    }

    /// <summary>
    /// Scans the segments in order and returns true at the first one that reports a curve. Null
    /// entries are skipped. A PolyBezierSegment with fewer than three points counts as flat,
    /// because its IsCurved is the inverse of IsEmpty.
    /// </summary>
    public bool MayHaveCurves()
    {
        PathSegmentCollection segments = this.Segments;
        if (segments != null)
        {
            int num = 0;
            int count = segments.Count;
            while (num != count)
            {
                PathSegment pathSegment = segments[num];
                if (pathSegment != null && pathSegment.IsCurved())
                {
                    return true;
                }
                num++;
            }
        }
        return false;
    }

    /// <summary>
    /// An unfilled figure counts as hollow at once. Otherwise the figure is hollow if any segment
    /// has IsStroked false. For example, a filled figure whose segments are all stroked returns
    /// false.
    /// </summary>
    public bool MayHaveHollowSegments()
    {
        if (!this.IsFilled)
        {
            return true;
        }
        PathSegmentCollection segments = this.Segments;
        if (segments != null)
        {
            int num = 0;
            int count = segments.Count;
            while (num != count)
            {
                PathSegment pathSegment = segments[num];
                if (pathSegment != null && !pathSegment.IsStroked)
                {
                    return true;
                }
                num++;
            }
        }
        return false;
    }

    /// <summary>
    /// Begins a figure at StartPoint with the figure's fill mode, streams each segment in order and
    /// ends the figure as closed or open. The current point is threaded through the loop: each
    /// segment gets the previous segment's end point as its start. A null segment is skipped and
    /// leaves the current point unchanged.
    /// </summary>
    internal void Stream(IGeometrySink sink, PathGeometry container)
    {
        Point2Double startPoint = this.StartPoint;
        bool isFilled = this.IsFilled;
        bool isClosed = this.IsClosed;
        PathSegmentCollection segments = this.Segments;
        // The start point is narrowed to float for Direct2D, but the running current point stays
        // in double precision.
        sink.BeginFigure((Point2Float)startPoint, isFilled ? FigureBegin.Filled : FigureBegin.Hollow);
        Point2Double point2Double = startPoint;
        foreach (PathSegment pathSegment in segments)
        {
            if (pathSegment != null)
            {
                Point2Double point2Double2;
                pathSegment.Stream(sink, point2Double, out point2Double2);
                // Carries the segment's reported end point forward as the start point of the next
                // segment.
                point2Double = point2Double2;
            }
        }
        sink.EndFigure(isClosed ? FigureEnd.Closed : FigureEnd.Open);
    }

    public bool IsClosed
    {
        get
        {
            return (bool)this.GetValue(PathFigure.IsClosedProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(PathFigure.IsClosedProperty, BooleanUtil.GetBoxed(value));
        }
    }

    public bool IsFilled
    {
        get
        {
            return (bool)this.GetValue(PathFigure.IsFilledProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(PathFigure.IsFilledProperty, BooleanUtil.GetBoxed(value));
        }
    }

    public PathSegmentCollection Segments
    {
        get
        {
            return (PathSegmentCollection)this.GetValue(PathFigure.SegmentsProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(PathFigure.SegmentsProperty, value.NotNull<PathSegmentCollection>());
        }
    }

    public Point2Double StartPoint
    {
        get
        {
            return (Point2Double)this.GetValue(PathFigure.StartPointProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(PathFigure.StartPointProperty, value);
        }
    }

    /// <summary>
    /// IsClosed defaults to false and IsFilled to true, so a new figure is filled and open.
    /// </summary>
    public static readonly DependencyProperty IsClosedProperty = DependencyProperty.Register("IsClosed", typeof(bool), typeof(PathFigure), new PropertyMetadata(BooleanUtil.GetBoxed(false), null));

    public static readonly DependencyProperty IsFilledProperty = DependencyProperty.Register("IsFilled", typeof(bool), typeof(PathFigure), new PropertyMetadata(BooleanUtil.GetBoxed(true), null));

    /// <summary>
    /// Segments defaults to null and StartPoint to the origin; the constructors fill Segments in.
    /// </summary>
    public static readonly DependencyProperty SegmentsProperty = DependencyProperty.Register("Segments", typeof(PathSegmentCollection), typeof(PathFigure), new PropertyMetadata(null, null));

    public static readonly DependencyProperty StartPointProperty = DependencyProperty.Register("StartPoint", typeof(Point2Double), typeof(PathFigure), new PropertyMetadata(Point2Double.BoxedZero, null));
}

/// <summary>
/// Ordered list of figures that can also be built from path-markup text, through the static parse
/// methods or through the type converter.
/// </summary>
[TypeConverter(typeof(PathFigureCollectionConverter))]
public sealed class PathFigureCollection : DependencyCollection<PathFigure>, IParsable<PathFigureCollection>
{
    public PathFigureCollection()
    {
    }

    public PathFigureCollection(IEnumerable<PathFigure> figures) : base(figures)
    {
    }

    public PathFigureCollection(params ReadOnlySpan<PathFigure> figures) : base(figures)
    {
    }

    public PathFigureCollection(int capacity) : base(capacity)
    {
    }

    protected override Freezable CreateInstanceCore()
    {
        return new PathFigureCollection();
    }

    /// <summary>
    /// Public parsing always produces a collection that is not frozen; the internal overload lets
    /// callers request a frozen one.
    /// </summary>
    public static PathFigureCollection Parse(string source)
    {
        return PathFigureCollection.Parse(source, false);
    }

    static PathFigureCollection IParsable<PathFigureCollection>.Parse(string s, IFormatProvider provider)
    {
        return PathFigureCollection.Parse(s);
    }

    /// <summary>
    /// Parsing is delegated to System.Windows.Media.PathFigureCollection.Parse, so the accepted
    /// text is WPF path-figure syntax. WpfConvert then rebuilds the result as this library's types,
    /// and its exceptions reach the caller.
    /// </summary>
    internal static PathFigureCollection Parse(string source, bool frozen)
    {
        System.Windows.Media.PathFigureCollection pathFigureCollection = System.Windows.Media.PathFigureCollection.Parse(source);

        return WpfConvert.FromPathFigureCollection(pathFigureCollection, frozen);
    }

    public static bool TryParse(string source, [MaybeNullWhen(false)] out PathFigureCollection result)
    {
        return PathFigureCollection.TryParse(source, false, out result);
    }

    /// <summary>
    /// Same steps as Parse, but parse failures become a false return with a null result. Exceptions
    /// that ExceptionUtil classes as critical are rethrown, not swallowed.
    /// </summary>
    internal static bool TryParse([NotNullWhen(true)] string source, bool frozen, [MaybeNullWhen(false)] out PathFigureCollection result)
    {
        System.Windows.Media.PathFigureCollection pathFigureCollection;
        try
        {
            pathFigureCollection = System.Windows.Media.PathFigureCollection.Parse(source);
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }
            result = null;
            return false;
        }
        // Only the WPF parse call is inside the try; an exception from the conversion step still
        // propagates.
        result = WpfConvert.FromPathFigureCollection(pathFigureCollection, frozen);
        return true;
    }

    /// <summary>
    /// The format provider is ignored, and parsing runs without culture input.
    /// </summary>
    static bool IParsable<PathFigureCollection>.TryParse([NotNullWhen(true)] string s, IFormatProvider provider, [MaybeNullWhen(false)] out PathFigureCollection result)
    {
        return PathFigureCollection.TryParse(s, out result);
    }
}

/// <summary>
/// Lets markup and TypeDescriptor code turn a string into a PathFigureCollection. Conversion to
/// other types, and from any source other than a string, is left to the base TypeConverter.
/// </summary>
internal sealed class PathFigureCollectionConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type? destinationType)
    {
        return base.CanConvertTo(context, destinationType);
    }

    /// <summary>
    /// A null value throws the base class's convert-from exception. A string is parsed with
    /// PathFigureCollection.Parse, so malformed text throws instead of returning null. Any other
    /// value goes to the base converter.
    /// </summary>
    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value)
    {
        if (value == null)
        {
            throw base.GetConvertFromException(value);
        }
        string text = value as string;
        if (text != null)
        {
            return PathFigureCollection.Parse(text);
        }
        return base.ConvertFrom(context, culture, value);
    }

    public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
    {
        return base.ConvertTo(context, culture, value, destinationType);
    }
}

[ContentProperty("Figures")]
public sealed partial class PathGeometry : Geometry
{
    /// <summary>
    /// Figures defaults to null, so each constructor assigns a collection, the empty one here.
    /// </summary>
    public PathGeometry()
    {
        this.Figures = new PathFigureCollection();
    }

    public PathGeometry(IEnumerable<PathFigure> figures)
    {
        this.Figures = new PathFigureCollection(figures);
    }

    public PathGeometry(IEnumerable<PathFigure> figures, FillRule fillRule)
    {
        this.Figures = new PathFigureCollection(figures);
        this.FillRule = fillRule;
    }

    public PathGeometry(IEnumerable<PathFigure> figures, FillRule fillRule, Transform transform)
    {
        this.Figures = new PathFigureCollection(figures);
        this.FillRule = fillRule;
        this.Transform = transform;
    }

    public PathGeometry(params ReadOnlySpan<PathFigure> figures)
    {
        this.Figures = new PathFigureCollection(figures);
    }

    public PathGeometry(ReadOnlySpan<PathFigure> figures, FillRule fillRule)
    {
        this.Figures = new PathFigureCollection(figures);
        this.FillRule = fillRule;
    }

    public PathGeometry(ReadOnlySpan<PathFigure> figures, FillRule fillRule, Transform transform)
    {
        this.Figures = new PathFigureCollection(figures);
        this.FillRule = fillRule;
        this.Transform = transform;
    }

    protected override Freezable CreateInstanceCore()
    {
        return new PathGeometry();
    }

    /// <summary>
    /// Empty means no figures at all. A geometry with one figure that has no segments still reports
    /// that it is not empty.
    /// </summary>
    public override bool IsEmpty
    {
        get
        {
            PathFigureCollection figures = this.Figures;
            return figures == null || !figures.Any();
        }
    }

    /// <summary>
    /// Always finite, since a path consists only of its explicit figures.
    /// </summary>
    public override bool IsInfinite
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// True as soon as one non-null figure reports a possible curve; figures are checked in order.
    /// </summary>
    public override bool MayHaveCurves()
    {
        PathFigureCollection figures = this.Figures;
        if (figures != null)
        {
            int num = 0;
            int count = figures.Count;
            while (num != count)
            {
                PathFigure pathFigure = figures[num];
                if (pathFigure != null && pathFigure.MayHaveCurves())
                {
                    return true;
                }
                num++;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the fill mode before any figure is begun, then streams each non-null figure. The cast
    /// from FillRule to FillMode relies on the two enums sharing numeric values.
    /// </summary>
    private void StreamToDirect2D(IGeometrySink sink)
    {
        Validate.IsNotNull<IGeometrySink>(sink, "sink");
        sink.SetFillMode((FillMode)this.FillRule);
        PathFigureCollection figures = this.Figures;
        if (figures != null)
        {
            foreach (PathFigure pathFigure in figures)
            {
                if (pathFigure != null)
                {
                    pathFigure.Stream(sink, this);
                }
            }
        }
    }

    /// <summary>
    /// Builds a new Direct2D path geometry on each call and streams the figures into it. The sink
    /// is closed after writing and disposed in finally, as in OutlinedGeometry.
    /// </summary>
    private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
    {
        IPathGeometry pathGeometry = services.GetRequiredService<IDirect2DFactory>().CreatePathGeometry();
        IGeometrySink geometrySink = pathGeometry.Open();

        try
        {
            this.StreamToDirect2D(geometrySink);
            geometrySink.Close();
        }
        finally
        {
            geometrySink.Dispose();
        }

        return pathGeometry;
    }

    /// <summary>
    /// True if any non-null figure is unfilled or contains an unstroked segment.
    /// </summary>
    public override bool MayHaveHollowSegments()
    {
        PathFigureCollection figures = this.Figures;
        if (figures == null)
        {
            return false;
        }
        foreach (PathFigure pathFigure in figures)
        {
            if (pathFigure != null && pathFigure.MayHaveHollowSegments())
            {
                return true;
            }
        }
        return false;
    }

    public PathFigureCollection Figures
    {
        get
        {
            return (PathFigureCollection)this.GetValue(PathGeometry.FiguresProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(PathGeometry.FiguresProperty, value.NotNull<PathFigureCollection>());
        }
    }

    public FillRule FillRule
    {
        get
        {
            return (FillRule)this.GetValue(PathGeometry.FillRuleProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(PathGeometry.FillRuleProperty, EnumUtil.GetBoxed<FillRule>(value));
        }
    }

    /// <summary>
    /// Streams an existing Direct2D path geometry into a FromDirect2DGeometrySink. The resulting
    /// PathGeometry is read before the sink is disposed at the end of the using block.
    /// </summary>
    internal static PathGeometry FromDirect2DGeometry(IPathGeometry d2dPathGeometry)
    {
        Validate.IsNotNull<IPathGeometry>(d2dPathGeometry, "d2dPathGeometry");
        using (FromDirect2DGeometrySink fromDirect2DGeometrySink = new FromDirect2DGeometrySink())
        {
            d2dPathGeometry.Stream(fromDirect2DGeometrySink);
            return fromDirect2DGeometrySink.PathGeometry;
        }
    }

    public static readonly DependencyProperty FiguresProperty = DependencyProperty.Register("Figures", typeof(PathFigureCollection), typeof(PathGeometry), new PropertyMetadata(null, null));

    /// <summary>
    /// FillRule defaults to EvenOdd.
    /// </summary>
    public static readonly DependencyProperty FillRuleProperty = DependencyProperty.Register("FillRule", typeof(FillRule), typeof(PathGeometry), new PropertyMetadata(EnumUtil.GetBoxed<FillRule>(UI.Media.FillRule.EvenOdd), null));
}

/// <summary>
/// Base class for one piece of a figure. Stream applies the per-segment join and stroke options,
/// and then each subclass's OnStream writes its own geometry.
/// </summary>
public abstract class PathSegment : DependencyResource
{
    public bool IsSmoothJoin
    {
        get
        {
            return (bool)this.GetValue(PathSegment.IsSmoothJoinProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(PathSegment.IsSmoothJoinProperty, BooleanUtil.GetBoxed(value));
        }
    }

    public bool IsStroked
    {
        get
        {
            return (bool)this.GetValue(PathSegment.IsStrokedProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(PathSegment.IsStrokedProperty, BooleanUtil.GetBoxed(value));
        }
    }

    public static readonly DependencyProperty IsSmoothJoinProperty = DependencyProperty.Register("IsSmoothJoin", typeof(bool), typeof(PathSegment), new PropertyMetadata(BooleanUtil.GetBoxed(false), null));

    public static readonly DependencyProperty IsStrokedProperty = DependencyProperty.Register("IsStroked", typeof(bool), typeof(PathSegment), new PropertyMetadata(BooleanUtil.GetBoxed(true), null));

    /// <summary>
    /// The constructors are private protected, so only types in this assembly can derive from
    /// PathSegment.
    /// </summary>
    private protected PathSegment()
    {
    }

    private protected PathSegment(bool isStroked)
    {
        this.IsStroked = isStroked;
    }

    /// <summary>
    /// Segment options are set before every segment, and both false values map to None, so one
    /// segment's options never carry over to the next. For example, IsSmoothJoin true with
    /// IsStroked false sends ForceRoundLineJoin combined with ForceUnstroked.
    /// </summary>
    internal void Stream(IGeometrySink sink, Point2Double startPoint, out Point2Double endPoint)
    {
        sink.SetSegmentOptions((this.IsSmoothJoin ? PathSegmentOptions.ForceRoundLineJoin : PathSegmentOptions.None) | (this.IsStroked ? PathSegmentOptions.None : PathSegmentOptions.ForceUnstroked));
        this.OnStream(sink, startPoint, out endPoint);
    }

    /// <summary>
    /// A subclass must report whether it adds curves and whether it contributes nothing. OnStream
    /// must always assign endPoint, even when it writes nothing.
    /// </summary>
    internal abstract bool IsCurved();

    internal abstract bool IsEmpty();

    protected abstract void OnStream(IGeometrySink sink, Point2Double startPoint, out Point2Double endPoint);
}

/// <summary>
/// Ordered list of segments in one figure; null entries can be present and are skipped wherever
/// segments are walked.
/// </summary>
public sealed class PathSegmentCollection : DependencyCollection<PathSegment>
{
    public PathSegmentCollection()
    {
    }

    public PathSegmentCollection(IEnumerable<PathSegment> segments) : base(segments)
    {
    }

    public PathSegmentCollection(params ReadOnlySpan<PathSegment> segments) : base(segments)
    {
    }

    public PathSegmentCollection(int capacity) : base(capacity)
    {
    }

    protected override Freezable CreateInstanceCore()
    {
        return new PathSegmentCollection();
    }
}

/// <summary>
/// Adapts a brush, thickness and this object's own stroke settings to IPenProvider. The pen serves
/// as its own stroke style.
/// </summary>
internal sealed class Pen : StrokeStyle, IPenProvider
{
    public Pen()
    {
    }

    public Pen(Brush brush, double thickness)
    {
        this.Brush = brush;
        this.Thickness = thickness;
    }

    IResourceProvider<IDeviceBrush> IPenProvider.Brush
    {
        get
        {
            return this.Brush;
        }
    }

    float IPenProvider.StrokeWidth
    {
        get
        {
            // Thickness is held as a double but handed to Direct2D narrowed to float.
            return (float)this.Thickness;
        }
    }

    IResourceProvider<IStrokeStyle> IPenProvider.StrokeStyle
    {
        get
        {
            return this;
        }
    }

    protected override Freezable CreateInstanceCore()
    {
        return new Pen();
    }

    public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(Brush), typeof(Pen), new PropertyMetadata(null, null));

    /// <summary>
    /// Thickness defaults to 1.0, and Brush defaults to null.
    /// </summary>
    public static readonly DependencyProperty ThicknessProperty = DependencyProperty.Register("Thickness", typeof(double), typeof(Pen), new PropertyMetadata(DoubleUtil.GetBoxed(1.0), null));

    public Brush Brush
    {
        get
        {
            // Unlike the other getters, this one does not pass the value through NotNull, so a
            // null brush is returned as it is.
            return (Brush)this.GetValue(Pen.BrushProperty);
        }
        set
        {
            this.SetValue(Pen.BrushProperty, value);
        }
    }

    public double Thickness
    {
        get
        {
            return (double)this.GetValue(Pen.ThicknessProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(Pen.ThicknessProperty, DoubleUtil.GetBoxed(value));
        }
    }
}

/// <summary>
/// Double-precision point list; its internal AddRange overloads take Direct2D float data.
/// </summary>
public sealed class PointCollection : ValueCollection<Point2Double>
{
    public PointCollection()
    {
    }

    public PointCollection(IEnumerable<Point2Double> points) : base(points)
    {
    }

    public PointCollection(params ReadOnlySpan<Point2Double> points) : base(points)
    {
    }

    public PointCollection(int capacity) : base(capacity)
    {
    }

    protected override Freezable CreateInstanceCore()
    {
        return new PointCollection();
    }

    /// <summary>
    /// An empty span returns early. Otherwise the method rents a double buffer twice as long as the
    /// span and converts each float coordinate to double. It then reinterprets the buffer as
    /// Point2Double pairs and appends them. For example, 3 points give 6 floats, 6 doubles and 3
    /// appended points. The reinterpretation relies on both point types being two packed
    /// coordinates.
    /// </summary>
    internal void AddRange(ReadOnlySpan<Point2Float> points)
    {
        if (points.IsEmpty)
        {
            return;
        }
        using (RentedArray<double> rentedArray = new RentedArray<double>(points.Length * 2, false))
        {
            Operators.FloatToDouble.Invoke((Span<double>)rentedArray, points.Cast<Point2Float, float>());
            base.AddRange(rentedArray.Span.Cast<double, Point2Double>());
        }
    }

    /// <summary>
    /// Reinterprets each Direct2D cubic segment as its three control points in order, so the
    /// collection receives three points per segment; quadratic segments below add two points each.
    /// </summary>
    internal void AddRange(ReadOnlySpan<Direct2D1.BezierSegment> beziers)
    {
        this.AddRange(beziers.Cast<Direct2D1.BezierSegment, Point2Float>());
    }

    internal void AddRange(ReadOnlySpan<Direct2D1.QuadraticBezierSegment> beziers)
    {
        this.AddRange(beziers.Cast<Direct2D1.QuadraticBezierSegment, Point2Float>());
    }
}

/// <summary>
/// Chain of cubic Bezier curves. Every three points form one curve: two control points and an end
/// point, starting from the current point.
/// </summary>
public sealed class PolyBezierSegment : PathSegment
{
    public PolyBezierSegment()
    {
        this.Points = new PointCollection();
    }

    public PolyBezierSegment(IEnumerable<Point2Double> points)
    {
        this.Points = new PointCollection(points);
    }

    public PolyBezierSegment(IEnumerable<Point2Double> points, bool isStroked) : base(isStroked)
    {
        this.Points = new PointCollection(points);
    }

    public PolyBezierSegment(params ReadOnlySpan<Point2Double> points)
    {
        this.Points = new PointCollection(points);
    }

    public PolyBezierSegment(ReadOnlySpan<Point2Double> points, bool isStroked) : base(isStroked)
    {
        this.Points = new PointCollection(points);
    }

    protected override Freezable CreateInstanceCore()
    {
        return new PolyBezierSegment();
    }

    internal override bool IsCurved()
    {
        return !this.IsEmpty();
    }

    /// <summary>
    /// Fewer than three points cannot form a cubic curve, so such a segment counts as empty and,
    /// through IsCurved, as flat.
    /// </summary>
    internal override bool IsEmpty()
    {
        PointCollection points = this.Points;
        return points == null || points.Count < 3;
    }

    /// <summary>
    /// Uses only whole groups of three points, and trailing extra points are ignored. For example,
    /// 7 points give 2 curves, 6 points, 12 coordinates and an end point of points[5]. The doubles
    /// are converted to floats in a pooled buffer, which is reinterpreted as Direct2D Bezier
    /// segments and added to the sink. With no complete curve, nothing is written and the end point
    /// stays at the start point.
    /// </summary>
    protected override unsafe void OnStream(IGeometrySink sink, Point2Double startPoint, out Point2Double endPoint)
    {
        PointCollection points = this.Points;
        if (points == null)
        {
            endPoint = startPoint;
            return;
        }
        int num = points.Count / 3;
        if (num == 0)
        {
            endPoint = startPoint;
            return;
        }
        int num2 = num * 3;
        int num3 = num2 * 2;
        using (ReadOnlySpanHandle<Point2Double> readOnlySpanHandle = points.AcquireSpan())
        {
            using (PooledNativeList<Point2Float> pooledNativeList = PooledNativeList<Point2Float>.Get())
            {
                // Sizing the pooled list to exactly the number of points used makes its span match
                // the converted data, so the reinterpretation gives exactly the whole segments.
                pooledNativeList.Count = num2;
                using (SpanHandle<Point2Float> spanHandle = pooledNativeList.AcquireSpan())
                {
                    fixed (Point2Double* ptr = &readOnlySpanHandle.Span.GetPinnableReference())
                    {
                        fixed (Point2Float* ptr2 = &spanHandle.Span.GetPinnableReference())
                        {
                            // Both buffers are pinned so the vectorized conversion can work on raw
                            // pointers. The count is in coordinates, two per point, not in points.
                            Operators.DoubleToFloat.Invoke(ExtentPtr.Create<float>((float*)ptr2, num3), ExtentPtr.Create<double>((double*)ptr, num3));
                            ReadOnlySpan<Direct2D1.BezierSegment> readOnlySpan = spanHandle.Span.Cast<Point2Float, Direct2D1.BezierSegment>();
                            sink.AddBeziers(readOnlySpan);
                            // The end point comes from the original double-precision collection,
                            // so the next segment starts at full precision and not at the narrowed
                            // float value.
                            endPoint = points[num2 - 1];
                        }
                    }
                }
            }
        }
    }

    public PointCollection Points
    {
        get
        {
            return (PointCollection)this.GetValue(PolyBezierSegment.PointsProperty).NotNull<object>();
        }
        set
        {
            this.SetValue(PolyBezierSegment.PointsProperty, value.NotNull<PointCollection>());
        }
    }

    /// <summary>
    /// Points defaults to null; the constructors always assign a collection.
    /// </summary>
    public static readonly DependencyProperty PointsProperty = DependencyProperty.Register("Points", typeof(PointCollection), typeof(PolyBezierSegment), new PropertyMetadata(null, null));
}
