/*
 * Wraps another Geometry and applies the Transform inherited from the base Geometry class to it.
 * Emptiness, infiniteness and the curve and hollow-segment queries are forwarded to the inner
 * geometry, trimming reaches it too, and the untransformed Direct2D geometry is the inner
 * geometry's cached resource. Bounds tries cheaper routes before falling back to the base
 * computation.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Markup;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;
using System.Windows.Markup;

namespace PaintDotNet.UI.Media
{
    [ContentProperty(nameof(Geometry))]
    public sealed class TransformedGeometry
        : Geometry
    {
        public TransformedGeometry()
        {
        }

        public TransformedGeometry(Geometry geometry)
        {
            Geometry = geometry;
        }

        public TransformedGeometry(Geometry geometry, Transform transform)
        {
            Geometry = geometry;
            Transform = transform;
        }

        protected override Freezable CreateInstanceCore() => new TransformedGeometry();

        /// <summary>
        /// Defaults to the shared Geometry.Empty.
        /// </summary>
        public static readonly DependencyProperty GeometryProperty =
            DependencyProperty.Register(
                nameof(Geometry),
                typeof(Geometry),
                typeof(TransformedGeometry),
                new PropertyMetadata(PaintDotNet.UI.Media.Geometry.Empty, null, Geometry.CoerceGeometryPropertyEmptyCallback));

        public Geometry Geometry
        {
            get => (Geometry)GetValue(GeometryProperty).NotNull();
            set => SetValue(GeometryProperty, value.NotNull());
        }

        public override Rendering.RectDouble Bounds
        {
            get
            {
                Geometry g = this.Geometry;
                Transform t = Transform;

                // With an identity transform the inner bounds are already the answer.
                if (t.IsIdentity)
                {
                    return g.Bounds;
                }

                var m = t.Value;
                // The inner geometry may compute its transformed bounds directly; a null result
                // falls through to the next case.
                var fastBounds = g.TryGetFastSimpleBoundsTransform(m);
                if (fastBounds.HasValue)
                {
                    return fastBounds.Value;
                }

                // With M12 and M21 zero the matrix only scales and translates, so the transformed
                // inner rectangle is still axis-aligned; for example bounds at x 0, y 0, 5 by 5,
                // under scale 2 and offset (10, 0), map to x 10, y 0, 10 by 10.
                if (m.M12 == 0.0 && m.M21 == 0.0)
                {
                    var rect = g.Bounds;
                    return m.Transform(rect);
                }

                // Rotation or skew: defer to the base computation.
                return base.Bounds;
            }
        }

        private protected override void OnTrim()
        {
            // Trims the inner geometry before the base trims this one.
            this.Geometry.Trim();
            base.OnTrim();
        }

        public override bool IsEmpty => this.Geometry.IsEmpty;

        public override bool IsInfinite => this.Geometry.IsInfinite;

        public override bool MayHaveCurves() => this.Geometry.MayHaveCurves();

        public override bool MayHaveHollowSegments() => this.Geometry.MayHaveHollowSegments();

        private protected override IGeometry CreateUntransformedDirect2DGeometry(IServiceProvider services)
        {
            var rc = services.GetRequiredService<IResourceCache>();
            return rc.GetCachedOrCreateResource<IGeometry>(Geometry).CreateRef();
        }
    }
}
