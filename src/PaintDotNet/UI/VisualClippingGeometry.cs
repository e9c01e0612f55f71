/*
 * Describes the intersection of two child geometries, Geometry1 and Geometry2, stored as
 * dependency properties that default to Geometry.Empty and reject null through their accessors.
 * Cheap queries such as emptiness, infiniteness, curve and hollow-segment hints, and fast bounds
 * are answered from the children without building any shape. The intersection itself is computed
 * only when the Direct2D geometry is created. Infinite and empty children short-circuit to
 * resources from the shared resource cache. Otherwise the two cached child geometries are combined
 * with Intersect at FlatteningTolerance.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using PaintDotNet.UI.Media;
using System;
using System.Windows;

namespace PaintDotNet.UI
{
    internal sealed class VisualClippingGeometry
        : Geometry
    {
        /// <summary>
        /// Starts as Geometry.Empty, and every assigned value passes through the shared geometry
        /// coercion callback.
        /// </summary>
        public static readonly DependencyProperty Geometry1Property =
            DependencyProperty.Register(
                nameof(Geometry1),
                typeof(Geometry),
                typeof(VisualClippingGeometry),
                new PropertyMetadata(
                    Geometry.Empty,
                    null,
                    Geometry.CoerceGeometryPropertyEmptyCallback));

        public Geometry Geometry1
        {
            get => (Geometry)this.GetValue(Geometry1Property).NotNull();
            set => this.SetValue(Geometry1Property, value.NotNull());
        }

        public static readonly DependencyProperty Geometry2Property =
            DependencyProperty.Register(
                nameof(Geometry2),
                typeof(Geometry),
                typeof(VisualClippingGeometry),
                new PropertyMetadata(
                    Geometry.Empty,
                    null,
                    Geometry.CoerceGeometryPropertyEmptyCallback));

        public Geometry Geometry2
        {
            get => (Geometry)this.GetValue(Geometry2Property).NotNull();
            set => this.SetValue(Geometry2Property, value.NotNull());
        }

        /// <summary>
        /// Boxed default is Geometry.StandardFlatteningTolerance; it is read only in the final
        /// branch of CreateUntransformedDirect2DGeometry.
        /// </summary>
        public static readonly DependencyProperty FlatteningToleranceProperty =
            DependencyProperty.Register(
                nameof(FlatteningTolerance),
                typeof(double),
                typeof(VisualClippingGeometry),
                new PropertyMetadata(Geometry.StandardFlatteningTolerance.GetBoxed()));

        public double FlatteningTolerance
        {
            get => (double)this.GetValue(FlatteningToleranceProperty).NotNull();
            set => this.SetValue(FlatteningToleranceProperty, value.GetBoxed());
        }

        public VisualClippingGeometry()
        {
        }

        /// <summary>
        /// Both assignments go through the setters, so a null argument is rejected by NotNull
        /// rather than stored.
        /// </summary>
        public VisualClippingGeometry(Geometry geometry1, Geometry geometry2)
        {
            this.Geometry1 = geometry1;
            this.Geometry2 = geometry2;
        }

        /// <summary>
        /// Freezable cloning needs a fresh instance of this exact type; the base copies the
        /// property values onto it.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new VisualClippingGeometry();
        }

        /// <summary>
        /// Children are trimmed before the base so their cached state is released along with this
        /// geometry's.
        /// </summary>
        private protected override void OnTrim()
        {
            this.Geometry1.Trim();
            this.Geometry2.Trim();

            base.OnTrim();
        }

        public override bool IsEmpty => this.Geometry1.IsEmpty && this.Geometry2.IsEmpty;

        /// <summary>
        /// Infinite only when both are, which matches the first branch of
        /// CreateUntransformedDirect2DGeometry.
        /// </summary>
        public override bool IsInfinite => this.Geometry1.IsInfinite && this.Geometry2.IsInfinite;

        /// <summary>
        /// Intersecting with an infinite geometry leaves the other one unchanged, so its fast
        /// bounds are exact; with two finite children, the base implementation is used instead.
        /// </summary>
        internal override RectDouble? TryGetFastSimpleBoundsTransform(in Matrix3x2Double matrix)
        {
            var geometry1 = this.Geometry1;
            var geometry2 = this.Geometry2;

            if (geometry1.IsInfinite)
            {
                return geometry2.TryGetFastSimpleBoundsTransform(in matrix);
            }
            else if (geometry2.IsInfinite)
            {
                return geometry1.TryGetFastSimpleBoundsTransform(in matrix);
            }
            else
            {
                return base.TryGetFastSimpleBoundsTransform(in matrix);
            }
        }

        /// <summary>
        /// The intersection may contain segments from either child, so a curve in either one
        /// counts.
        /// </summary>
        public override bool MayHaveCurves()
        {
            if (this.Geometry1.MayHaveCurves())
            {
                return true;
            }

            if (this.Geometry2.MayHaveCurves())
            {
                return true;
            }

            return false;
        }

        public override bool MayHaveHollowSegments()
        {
            if (this.Geometry1.MayHaveHollowSegments())
            {
                return true;
            }

            if (this.Geometry2.MayHaveHollowSegments())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Branch order matters. With Geometry1 infinite and Geometry2 empty, the first test fails
        /// and the second returns Empty before the single-infinite branch can return Geometry2's
        /// own shape.
        /// </summary>
        private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
        {
            var resourceCache = services.GetRequiredService<PaintDotNet.ObjectModel.IResourceCache>();

            var geometry1 = this.Geometry1;
            var geometry2 = this.Geometry2;

            if (geometry1.IsInfinite && geometry2.IsInfinite)
            {
                // Cached results are handed out through CreateRef, while the final branch returns
                // the new object from CombineWithGeometry directly.
                return resourceCache.GetCachedOrCreateResource<IGeometry>(Geometry.Infinite).CreateRef();
            }
            else if (geometry1.IsEmpty || geometry2.IsEmpty)
            {
                return resourceCache.GetCachedOrCreateResource<IGeometry>(Geometry.Empty).CreateRef();
            }
            else if (geometry1.IsInfinite)
            {
                return resourceCache.GetCachedOrCreateResource<IGeometry>(geometry2).CreateRef();
            }
            else if (geometry2.IsInfinite)
            {
                return resourceCache.GetCachedOrCreateResource<IGeometry>(geometry1).CreateRef();
            }
            else
            {
                var d2dGeometry1 = resourceCache.GetCachedOrCreateResource<IGeometry>(geometry1);
                var d2dGeometry2 = resourceCache.GetCachedOrCreateResource<IGeometry>(geometry2);
                // Narrowed to float for the Direct2D combine call.
                float flatteningTolerance = (float)this.FlatteningTolerance;

                // A null transform means Geometry2 is combined in its own coordinates.
                return d2dGeometry1.CombineWithGeometry(d2dGeometry2, GeometryCombineMode.Intersect, null, flatteningTolerance);
            }
        }
    }
}
