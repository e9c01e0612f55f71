using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    /// <summary>
    /// Combines two geometrics, using a specified <see cref="GeometryCombineMode"/>
    /// </summary>
    public sealed class CombinedGeometry : Geometry
    {
        /// <summary>
        /// Initializes a new empty instance of the <see cref="CombinedGeometry" /> class.
        /// </summary>
        public CombinedGeometry()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CombinedGeometry" /> class.
        /// </summary>
        /// <param name="geometry1">The first <see cref="Geometry"/> to combine.</param>
        /// <param name="geometry2">The second <see cref="Geometry"/> to combine.</param>
        public CombinedGeometry(Geometry geometry1, Geometry geometry2)
        {
            Geometry1 = geometry1;
            Geometry2 = geometry2;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CombinedGeometry" /> class.
        /// </summary>
        /// <param name="combineMode">The type of combine operation to perform on the two geometries.</param>
        /// <param name="geometry1">The first <see cref="Geometry"/> to combine.</param>
        /// <param name="geometry2">The second <see cref="Geometry"/> to combine.</param>
        public CombinedGeometry(GeometryCombineMode combineMode, Geometry geometry1, Geometry geometry2)
            : this(geometry1, geometry2)
        {
            GeometryCombineMode = combineMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CombinedGeometry" /> class.
        /// </summary>
        /// <param name="combineMode">The type of combine operation to perform on the two geometries.</param>
        /// <param name="geometry1">The first <see cref="Geometry"/> to combine.</param>
        /// <param name="geometry2">The second <see cref="Geometry"/> to combine.</param>
        /// <param name="transform">The <see cref="Transform"/> to apply to the combined geometry.</param>
        public CombinedGeometry(GeometryCombineMode combineMode, Geometry geometry1, Geometry geometry2, Transform transform)
            : this(combineMode, geometry1, geometry2)
        {
            Transform = transform;
        }

        protected override Freezable CreateInstanceCore() => new CombinedGeometry();

        /// <summary>
        /// Both children are trimmed before the base, so that the whole tree is trimmed, not just
        /// this node's own state.
        /// </summary>
        private protected override void OnTrim()
        {
            Geometry1.Trim();
            Geometry2.Trim();

            base.OnTrim();
        }

        public Geometry Geometry1
        {
            get => (Geometry)GetValue(Geometry1Property).NotNull();
            set => SetValue(Geometry1Property, value.NotNull());
        }

        /// <summary>
        /// Identifies the <see cref="Geometry1"/> dependency property.
        /// </summary>
        /// <returns>The <see cref="DependencyProperty"/> identifier.</returns>
        public static readonly DependencyProperty Geometry1Property =
            DependencyProperty.Register(
                nameof(Geometry1),
                typeof(Geometry),
                typeof(CombinedGeometry),
                new PropertyMetadata(Geometry.Empty, null, Geometry.CoerceGeometryPropertyEmptyCallback));

        /// <summary>
        /// Gets or sets the second <see cref="Geometry"/> to combine.
        /// </summary>
        /// <value>The second <see cref="Geometry"/> to combine.</value>
        public Geometry Geometry2
        {
            get => (Geometry)GetValue(Geometry2Property).NotNull();
            set => SetValue(Geometry2Property, value.NotNull());
        }

        public static readonly DependencyProperty Geometry2Property =
            DependencyProperty.Register(
                nameof(Geometry2),
                typeof(Geometry),
                typeof(CombinedGeometry),
                new PropertyMetadata(Geometry.Empty, null, Geometry.CoerceGeometryPropertyEmptyCallback));

        public GeometryCombineMode GeometryCombineMode
        {
            get => (GeometryCombineMode)GetValue(GeometryCombineModeProperty).NotNull();
            set => SetValue(GeometryCombineModeProperty, value.GetBoxed());
        }

        public static readonly DependencyProperty GeometryCombineModeProperty =
            DependencyProperty.Register(
                nameof(GeometryCombineMode),
                typeof(GeometryCombineMode),
                typeof(CombinedGeometry),
                new PropertyMetadata(GeometryCombineMode.Union.GetBoxed()));

        public double FlatteningTolerance
        {
            get => (double)GetValue(FlatteningToleranceProperty).NotNull();
            set => SetValue(FlatteningToleranceProperty, value.GetBoxed());
        }

        public static readonly DependencyProperty FlatteningToleranceProperty =
            DependencyProperty.Register(
                nameof(FlatteningTolerance),
                typeof(double),
                typeof(CombinedGeometry),
                new PropertyMetadata(Geometry.StandardFlatteningTolerance.GetBoxed()));

        /// <summary>
        /// Gets the <see cref="Rect" /> that represents the bounding box of the filled Geometry.
        /// </summary>
        /// <value>Bounding <see cref="Rect" /> for the filled area of the Geometry.</value>
        public override RectDouble Bounds
        {
            get
            {
                // The shortcuts below reason about untransformed children; with a non-identity
                // transform the bounds must come from the full computation.
                if (!Transform.IsIdentity)
                {
                    return base.Bounds;
                }

                // optimization: check for easy outs
                var geometry1 = Geometry1;
                var geometry2 = Geometry2;
                var combineMode = GeometryCombineMode;

                // This is a reference comparison. A shape combined with itself gives back that
                // shape for union and intersect, and nothing for xor and exclude.
                if (geometry1 == geometry2)
                {
                    switch (combineMode)
                    {
                        case GeometryCombineMode.Union:
                            return geometry1.Bounds;

                        case GeometryCombineMode.Intersect:
                            return geometry1.Bounds;

                        case GeometryCombineMode.Xor:
                            return RectDouble.Empty;

                        case GeometryCombineMode.Exclude:
                            return RectDouble.Empty;
                    }
                }

                var geometry1Empty = geometry1.IsEmpty;
                var geometry2Empty = geometry2.IsEmpty;

                // Once one side is empty, union and xor reduce to the other side and intersect
                // reduces to nothing; exclude keeps geometry1 only when it is geometry1 that is
                // non-empty.
                if (geometry1Empty && geometry2Empty)
                {
                    return RectDouble.Empty;
                }
                else if (geometry1Empty)
                {
                    switch (combineMode)
                    {
                        case GeometryCombineMode.Union:
                            return geometry2.Bounds;

                        case GeometryCombineMode.Intersect:
                            return RectDouble.Empty;

                        case GeometryCombineMode.Xor:
                            return geometry2.Bounds;

                        case GeometryCombineMode.Exclude:
                            return RectDouble.Empty;
                    }
                }
                else if (geometry2Empty)
                {
                    switch (combineMode)
                    {
                        case GeometryCombineMode.Union:
                            return geometry1.Bounds;

                        case GeometryCombineMode.Intersect:
                            return RectDouble.Empty;

                        case GeometryCombineMode.Xor:
                            return geometry1.Bounds;

                        case GeometryCombineMode.Exclude:
                            return geometry1.Bounds;
                    }
                }
                else
                {
                    var geometry1Bounds = geometry1.Bounds;
                    var geometry2Bounds = geometry2.Bounds;

                    // The bounds of a union are exactly the union of both bounds, because Bounds
                    // covers only the filled area.
                    if (combineMode == GeometryCombineMode.Union)
                    {
                        return RectDouble.Union(geometry1Bounds, geometry2Bounds);
                    }
                    else if (!geometry1Bounds.IntersectsWith(geometry2Bounds))
                    {
                        switch (combineMode)
                        {
                            case GeometryCombineMode.Intersect:
                                return RectDouble.Empty;

                            case GeometryCombineMode.Xor:
                                return RectDouble.Union(geometry1Bounds, geometry2Bounds);

                            case GeometryCombineMode.Exclude:
                                return geometry1Bounds;
                        }
                    }
                }

                // Overlapping boxes with intersect, xor or exclude, as well as any mode not
                // handled above, fall back to the exact computation from the combined geometry.
                return base.Bounds;
            }
        }

        private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
        {
            var resourceCache = services.GetRequiredService<IResourceCache>();
            var geometry1 = Geometry1;
            var geometry2 = Geometry2;
            var combineMode = GeometryCombineMode;

            // The children come from the cache, so a child shared by several combinations is built
            // only once.
            var direct2dGeometry1 = resourceCache.GetCachedOrCreateResource(geometry1);
            var direct2dGeometry2 = resourceCache.GetCachedOrCreateResource(geometry2);
            var flatteningTolerance = (float)FlatteningTolerance;

            // No transform is passed to the combine because the base applies Transform to this
            // untransformed result.
            var resource = direct2dGeometry1.CombineWithGeometry(
                direct2dGeometry2,
                combineMode,
                null,
                flatteningTolerance);

            return resource;
        }

        /// <summary>
        /// Gets a value that indicates whether this combined geometry has any geometry data.
        /// </summary>
        /// <returns><see langword="true" /> if the <see cref="Geometry1"/> and the <see cref="Geometry2" /> properties both contain empty geometries, if Intersect has an empty input, or if Exclude has an empty <see cref="Geometry1"/>; otherwise, <see langword="false" />.</returns>
        public override bool IsEmpty
        {
            get
            {
                // Only the inputs' emptiness is checked; for example, intersecting two disjoint
                // non-empty shapes covers no area but still reports false here.
                if (Geometry1.IsEmpty && Geometry2.IsEmpty)
                {
                    return true;
                }

                var combineMode = GeometryCombineMode;
                if (combineMode == GeometryCombineMode.Intersect && (Geometry1.IsEmpty || Geometry2.IsEmpty))
                {
                    return true;
                }

                if (combineMode == GeometryCombineMode.Exclude && Geometry1.IsEmpty)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether is geometry has infinite bounds.
        /// It returns true if Geometry1 and Geometry2 are both infinite and the combinemode is not Xor and not Exclude.
        /// </summary>
        /// <returns><see langword="true" /> if the <see cref="CombinedGeometry" /> contains unbounded geometry; otherwise, <see langword="false" />.</returns>
        public override bool IsInfinite
        {
            get
            {
                var geometry1 = Geometry1;
                var geometry2 = Geometry2;

                if (geometry1.IsInfinite && geometry2.IsInfinite)
                {
                    var combineMode = GeometryCombineMode;

                    // Exclude and xor of two infinite shapes are reported as bounded; any other
                    // enum value throws.
                    return combineMode switch
                    {
                        GeometryCombineMode.Exclude => false,
                        GeometryCombineMode.Intersect => true,
                        GeometryCombineMode.Union => true,
                        GeometryCombineMode.Xor => false,
                        _ => throw ExceptionUtil.InvalidEnumArgumentException(combineMode, "combineMode")
                    };
                }

                return false;
            }
        }

        /// <summary>
        /// This method returns true if the underlying geometry is composed of one or more BezierSegments, ArcSegments, or QuadraticBezierSegments.
        /// </summary>
        /// <returns><see langword="true" /> if the <see cref="Geometry1"/> or the <see cref="Geometry2" /> geometries contain curves; otherwise, <see langword="false" />.</returns>
        public override bool MayHaveCurves()
        {
            if (Geometry1.MayHaveCurves())
            {
                return true;
            }

            if (Geometry2.MayHaveCurves())
            {
                return true;
            }

            return false;
        }

        public override bool MayHaveHollowSegments()
        {
            if (Geometry1.MayHaveHollowSegments())
            {
                return true;
            }

            if (Geometry2.MayHaveHollowSegments())
            {
                return true;
            }

            return false;
        }
    }
}
