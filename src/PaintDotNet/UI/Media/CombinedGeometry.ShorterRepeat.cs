/*
 * CombinedGeometry combines two child geometries with a GeometryCombineMode, which is Union unless
 * set. To build the Direct2D form, it gets both children's native geometries from the
 * IResourceCache service and writes their combination into a new path geometry. IsEmpty and
 * IsInfinite are worked out from the children's flags and the mode without building any native
 * geometry. MayHaveCurves and MayHaveHollowSegments report true when either child does.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    public class CombinedGeometry
        : Geometry
    {
        /// <summary>
        /// Geometry1 defaults to Geometry.Empty and is coerced by
        /// Geometry.CoerceGeometryPropertyEmptyCallback. The members below read it without null
        /// checks.
        /// </summary>
        public static readonly System.Windows.DependencyProperty Geometry1Property =
            System.Windows.DependencyProperty.Register(
                nameof(Geometry1),
                typeof(Geometry),
                typeof(CombinedGeometry),
                new System.Windows.PropertyMetadata(
                    Geometry.Empty,
                    propertyChangedCallback: null,
                    Geometry.CoerceGeometryPropertyEmptyCallback));

        /// <summary>
        /// Geometry2 has the same Empty default and coercion as Geometry1.
        /// </summary>
        public static readonly System.Windows.DependencyProperty Geometry2Property =
            System.Windows.DependencyProperty.Register(
                nameof(Geometry2),
                typeof(Geometry),
                typeof(CombinedGeometry),
                new System.Windows.PropertyMetadata(
                    Geometry.Empty,
                    propertyChangedCallback: null,
                    Geometry.CoerceGeometryPropertyEmptyCallback));

        public static readonly DependencyProperty GeometryCombineModeProperty =
            DependencyProperty.Register(
                nameof(GeometryCombineMode),
                typeof(Rendering.GeometryCombineMode),
                typeof(CombinedGeometry),
                new PropertyMetadata(EnumUtil.GetBoxed(Rendering.GeometryCombineMode.Union)));

        /// <summary>
        /// The tolerance is stored as a double and converted to float only when it is passed to
        /// CombineWithGeometry.
        /// </summary>
        public static readonly DependencyProperty FlatteningToleranceProperty =
            DependencyProperty.Register(
                nameof(FlatteningTolerance),
                typeof(double),
                typeof(CombinedGeometry),
                new PropertyMetadata(DoubleUtil.GetBoxed(StandardFlatteningTolerance)));

        public CombinedGeometry()
            : base()
        {
        }

        /// <summary>
        /// With this overload the combine mode stays at its Union default.
        /// </summary>
        public CombinedGeometry(
            Geometry geometry1,
            Geometry geometry2)
            : this()
        {
            this.Geometry1 = geometry1;
            this.Geometry2 = geometry2;
        }

        public CombinedGeometry(
            Rendering.GeometryCombineMode combineMode,
            Geometry geometry1,
            Geometry geometry2)
            : this(
                  geometry1,
                  geometry2)
        {
            this.GeometryCombineMode = combineMode;
        }

        /// <summary>
        /// This chains through the other constructors, which set the geometries, then the mode,
        /// then the transform.
        /// </summary>
        public CombinedGeometry(
            Rendering.GeometryCombineMode combineMode,
            Geometry geometry1,
            Geometry geometry2,
            Transform transform)
            : this(
                  combineMode,
                  geometry1,
                  geometry2)
        {
            this.Transform = transform;
        }

        public Geometry Geometry1
        {
            get => (Geometry)this.GetValue(Geometry1Property);
            set => this.SetValue(Geometry1Property, value);
        }

        public Geometry Geometry2
        {
            get => (Geometry)this.GetValue(Geometry2Property);
            set => this.SetValue(Geometry2Property, value);
        }

        public Rendering.GeometryCombineMode GeometryCombineMode
        {
            get => (Rendering.GeometryCombineMode)this.GetValue(GeometryCombineModeProperty);
            set => this.SetValue(GeometryCombineModeProperty, EnumUtil.GetBoxed(value));
        }

        public double FlatteningTolerance
        {
            get => (double)this.GetValue(FlatteningToleranceProperty);
            set => this.SetValue(FlatteningToleranceProperty, value);
        }

        /// <summary>
        /// Freezable cloning calls this to get a blank instance of the right type, which then
        /// receives the copied property values.
        /// </summary>
        protected override System.Windows.Freezable CreateInstanceCore()
        {
            return new CombinedGeometry();
        }

        /// <summary>
        /// Both children are trimmed before the base class trims this geometry's own state.
        /// </summary>
        protected override void OnTrim()
        {
            this.Geometry1.Trim();
            this.Geometry2.Trim();

            base.OnTrim();
        }

        protected override Direct2D1.IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
        {
            IDirect2DFactory d2dFactory = services.GetService<IDirect2DFactory>();
            IResourceCache resourceCache = services.GetService<IResourceCache>();

            Geometry geometry1 = this.Geometry1;
            Geometry geometry2 = this.Geometry2;
            Rendering.GeometryCombineMode combineMode = this.GeometryCombineMode;
            // The children's native geometries come through the resource cache rather than being
            // created here directly.
            Direct2D1.IGeometry geometry1Native = resourceCache.GetCachedOrCreateResource(geometry1);
            Direct2D1.IGeometry geometry2Native = resourceCache.GetCachedOrCreateResource(geometry2);
            float flatteningTolerance = (float)this.FlatteningTolerance;

            // The combined output is written into a fresh path geometry through its sink. The sink
            // must be closed before the path geometry is used. Close runs inside the using block,
            // before the sink is disposed.
            IPathGeometry result = d2dFactory.CreatePathGeometry();

            using (IGeometrySink sink = result.Open())
            {
                // Geometry1 is the receiver and Geometry2 the argument, so for Exclude the result
                // is Geometry1 with Geometry2 removed. Passing a null world transform means no
                // extra transform is applied while combining.
                geometry1Native.CombineWithGeometry(
                    sink,
                    geometry2Native,
                    combineMode,
                    worldTransform: null,
                    flatteningTolerance);
                sink.Close();
            }

            return result;
        }

        /// <summary>
        /// Empty when both inputs are empty, when Intersect has an empty input, or when Exclude has
        /// an empty first input.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                // The result only reflects the inputs' own emptiness. For example, Intersect of
                // two non-empty but disjoint shapes returns false, and so do Union or Xor with a
                // single empty input, and Exclude with only Geometry2 empty.
                if (this.Geometry1.IsEmpty && this.Geometry2.IsEmpty)
                {
                    return true;
                }

                Rendering.GeometryCombineMode combineMode = this.GeometryCombineMode;
                if (combineMode == Rendering.GeometryCombineMode.Intersect && (this.Geometry1.IsEmpty || this.Geometry2.IsEmpty))
                {
                    return true;
                }

                if (combineMode == Rendering.GeometryCombineMode.Exclude && this.Geometry1.IsEmpty)
                {
                    return true;
                }

                return false;
            }
        }

        public override bool IsInfinite
        {
            get
            {
                // Both flags are read up front. The mode is checked only when both are infinite,
                // so an unknown mode throws only in that case. If just one input is infinite, the
                // result is false for every mode, for example Union of an infinite and a finite
                // shape.
                Geometry geometry1 = this.Geometry1;
                bool geometry1IsInfinite = geometry1.IsInfinite;

                Geometry geometry2 = this.Geometry2;
                bool geometry2IsInfinite = geometry2.IsInfinite;

                if (geometry1IsInfinite && geometry2IsInfinite)
                {
                    Rendering.GeometryCombineMode combineMode = this.GeometryCombineMode;

                    switch (combineMode)
                    {
                        case Rendering.GeometryCombineMode.Intersect:
                            return true;

                        case Rendering.GeometryCombineMode.Union:
                            return true;

                        case Rendering.GeometryCombineMode.Xor:
                            return false;

                        case Rendering.GeometryCombineMode.Exclude:
                            return false;

                        default:
                            throw ExceptionUtil.InvalidEnumArgumentException(combineMode, nameof(combineMode));
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// This is conservative: a single child that may have curves makes the combination report
        /// that it may too.
        /// </summary>
        public override bool MayHaveCurves()
        {
            Geometry geometry1 = this.Geometry1;
            if (geometry1.MayHaveCurves())
            {
                return true;
            }

            Geometry geometry2 = this.Geometry2;
            if (geometry2.MayHaveCurves())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Like MayHaveCurves, either child reporting hollow segments is enough for true.
        /// </summary>
        public override bool MayHaveHollowSegments()
        {
            Geometry geometry1 = this.Geometry1;
            if (geometry1.MayHaveHollowSegments())
            {
                return true;
            }

            Geometry geometry2 = this.Geometry2;
            if (geometry2.MayHaveHollowSegments())
            {
                return true;
            }

            return false;
        }
    }
}
