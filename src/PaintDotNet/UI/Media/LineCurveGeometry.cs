/*
 * Describes a stroked polyline or curve through a list of points as a Geometry. Its dependency
 * properties hold the points, curve type, dash style, end caps, arrow size, stroke width and
 * flattening tolerance. To produce Direct2D geometry, it first builds an unstroked line or curve
 * through the points. It then either widens that path or passes it to LineCurveUtil for caps,
 * dashes and arrows, and hands the result back through the resource cache.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using PaintDotNet.Direct2D1;
using PaintDotNet.Data.Direct2DHelpers;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.ObjectModel;

namespace PaintDotNet.UI.Media
{
    internal sealed class LineCurveGeometry
        : Geometry
    {
        /// <summary>
        /// No default value is registered here; the constructor assigns a collection so the
        /// getter's NotNull check holds.
        /// </summary>
        public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register(
                nameof(Points),
                typeof(PointCollection),
                typeof(LineCurveGeometry),
                new(propertyChangedCallback: null));

        public static readonly DependencyProperty CurveTypeProperty =
            DependencyProperty.Register(
                nameof(CurveType).NotNull(),
                typeof(CurveType),
                typeof(LineCurveGeometry),
                new System.Windows.PropertyMetadata(CurveType.Spline.GetBoxed()));

        public static readonly DependencyProperty DashStyleProperty =
            DependencyProperty.Register(
                nameof(DashStyle).NotNull(),
                typeof(DashStyle),
                typeof(LineCurveGeometry),
                new System.Windows.PropertyMetadata(DashStyles.Solid));

        public static readonly DependencyProperty StartCapProperty =
            DependencyProperty.Register(
                nameof(StartCap),
                typeof(LineCurveCap),
                typeof(LineCurveGeometry),
                new System.Windows.PropertyMetadata(LineCurveCap.Flat.GetBoxed()));

        public static readonly DependencyProperty EndCapProperty =
            DependencyProperty.Register(
                nameof(EndCap),
                typeof(LineCurveCap),
                typeof(LineCurveGeometry),
                new System.Windows.PropertyMetadata(LineCurveCap.Flat.GetBoxed()));

        /// <summary>
        /// The arrow size reaches only CreateStrokedLineGeometry; the widened path at 312 does not
        /// use it.
        /// </summary>
        public static readonly DependencyProperty ArrowSizeProperty =
            DependencyProperty.Register(
                nameof(ArrowSize),
                typeof(SizeDouble),
                typeof(LineCurveGeometry),
                new System.Windows.PropertyMetadata(new SizeDouble(5, 5)));

        public static readonly DependencyProperty StrokeWidthProperty =
            DependencyProperty.Register(
                nameof(StrokeWidth),
                typeof(double),
                typeof(LineCurveGeometry),
                new System.Windows.PropertyMetadata(1.0.GetBoxed()));

        /// <summary>
        /// Values below MinFlatteningTolerance are raised to it when the geometry is built.
        /// </summary>
        public static readonly DependencyProperty FlatteningToleranceProperty =
            DependencyProperty.Register(
                nameof(FlatteningTolerance),
                typeof(double),
                typeof(LineCurveGeometry),
                new System.Windows.PropertyMetadata(StandardFlatteningTolerance.GetBoxed()));

        public LineCurveGeometry()
        {
            // Each instance gets its own empty collection, so a new geometry reports IsEmpty as
            // true until at least two points are added.
            Points = new();
        }

        protected override Freezable CreateInstanceCore()
        {
            return new LineCurveGeometry();
        }

        /// <summary>
        /// Two points are the minimum for a segment; this matches the early return of an empty
        /// Direct2D geometry in CreateUntransformedDirect2DGeometry.
        /// </summary>
        public override bool IsEmpty => !(Points is { } points && points.Count >= 2);

        public override bool IsInfinite => false;

        public override bool MayHaveCurves()
        {
            // With CurveType None, only straight segments are produced.
            if (CurveType == CurveType.None) {
                return false;
            }
            else if (Points is { Count: <= 2 }) {
                return false;
            }
            else {
                return true;
            }
        }

        public override bool MayHaveHollowSegments()
        {
            // The result is always false, whatever the dash style.
            return false;
        }

        public PointCollection Points
        {
            get => GetValue(PointsProperty).NotNull().CastTo<PointCollection>();
            set => SetValue(PointsProperty, value.NotNull());
        }

        public CurveType CurveType
        {
            get => GetValue(CurveTypeProperty).NotNull().CastTo<CurveType>();
            set => SetValue(CurveTypeProperty, value.GetBoxed());
        }

        public DashStyle DashStyle
        {
            get => GetValue(DashStyleProperty).NotNull().CastTo<DashStyle>();
            set => SetValue(DashStyleProperty, value.NotNull());
        }

        public LineCurveCap StartCap
        {
            get => GetValue(StartCapProperty).NotNull().CastTo<LineCurveCap>();
            set => SetValue(StartCapProperty, value.GetBoxed());
        }

        public LineCurveCap EndCap
        {
            get => GetValue(EndCapProperty).NotNull().CastTo<LineCurveCap>();
            set => SetValue(EndCapProperty, value.GetBoxed());
        }

        public SizeDouble ArrowSize
        {
            get => GetValue(ArrowSizeProperty).NotNull().CastTo<SizeDouble>();
            set => SetValue(ArrowSizeProperty, value);
        }

        public double StrokeWidth
        {
            get => GetValue(StrokeWidthProperty).NotNull().CastTo<double>();
            set => SetValue(StrokeWidthProperty, value.GetBoxed());
        }

        public double FlatteningTolerance
        {
            get => GetValue(FlatteningToleranceProperty).NotNull().CastTo<double>();
            set => SetValue(FlatteningToleranceProperty, value.GetBoxed());
        }

        private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
        {
            var d2dFactory = services.GetRequiredService<IDirect2DFactory>();
            var resourceCache = services.GetRequiredService<IResourceCache>();

            IReadOnlyList<Point2Double> points = (IReadOnlyList<Point2Double>?)Points ?? Array.Empty<Point2Double>();
            // With zero or one point, no stroke is built; an empty Direct2D geometry is returned
            // instead.
            if (points.Count < 2) {
                return d2dFactory.CreateEmptyGeometry();
            }

            var curveType = CurveType;
            Geometry unstrokedGeometry = LineCurveUtil.CreateUnstrokedLineCurveGeometry(points, curveType);

            // This clamps the tolerance; for example, a FlatteningTolerance of 0 becomes
            // MinFlatteningTolerance.
            double flatteningTolerance = Math.Max(FlatteningTolerance, MinFlatteningTolerance);
            double strokeWidth = StrokeWidth;
            DashStyle dashStyle = DashStyle ?? DashStyles.Solid;
            LineCurveCap startCap = StartCap;
            LineCurveCap endCap = EndCap;
            SizeDouble arrowSize = ArrowSize;

            Geometry result;
            // With flat caps at both ends and a solid dash, widening the centreline by the stroke
            // width already gives the outline, so the cap and dash handling in LineCurveUtil is
            // skipped.
            if (startCap == LineCurveCap.Flat && endCap == LineCurveCap.Flat && dashStyle.IsSolid) {
                // special case
                result = new WidenedGeometry(unstrokedGeometry, strokeWidth)
                {
                    FlatteningTolerance = flatteningTolerance
                };
            } else {
                // Any non-flat cap or a dashed style takes this path, which also uses the arrow
                // size.
                result = LineCurveUtil.CreateStrokedLineGeometry(
                    unstrokedGeometry,
                    strokeWidth,
                    startCap,
                    endCap,
                    dashStyle,
                    arrowSize,
                    flatteningTolerance);
            }

            // The built geometry is looked up in or added to the resource cache, and CreateRef
            // returns a reference to the cached Direct2D geometry.
            return resourceCache.GetCachedOrCreateResource<IGeometry>(result).CreateRef();
        }
    }
}
