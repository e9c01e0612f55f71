/*
 * A freezable stroked-geometry realization that asks the Direct2D device context to realize the
 * outline of a geometry at a given thickness, with an optional stroke style. Geometry and
 * FlatteningTolerance come from the GeometryRealization base, and this class adds StrokeStyle and
 * Thickness. At resource creation, the geometry and stroke style are first resolved to device
 * resources through the shared IResourceCache. The realization is then built from those resources.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D1;
// using PaintDotNet.Graphics; (no such namespace: it would hide System.Drawing.Graphics in the PaintDotNet namespaces)
using PaintDotNet.ObjectModel;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal sealed class StrokedGeometryRealization : GeometryRealization
    {
        /// <summary>
        /// Null by default, which is why CreateDirect2DResource resolves it with the nullable
        /// SafeGetCachedOrCreateResource rather than GetCachedOrCreateResource.
        /// </summary>
        public static readonly DependencyProperty StrokeStyleProperty =
            DependencyProperty.Register(
                nameof(StrokeStyle),
                typeof(StrokeStyle),
                typeof(StrokedGeometryRealization),
                new PropertyMetadata(null));

        /// <summary>
        /// The default thickness is 1.0, boxed through DoubleUtil.GetBoxed like the setter's
        /// values.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty =
            DependencyProperty.Register(
                nameof(Thickness),
                typeof(double),
                typeof(StrokedGeometryRealization),
                new PropertyMetadata(DoubleUtil.GetBoxed(1.0)));

        public StrokedGeometryRealization()
            : base()
        {
        }

        /// <summary>
        /// The constructors do not chain; each assigns Geometry itself and leaves unset properties
        /// at their registered defaults.
        /// </summary>
        public StrokedGeometryRealization(Geometry geometry)
            : base()
        {
            Geometry = geometry;
        }

        public StrokedGeometryRealization(Geometry geometry, double thickness)
            : base()
        {
            Geometry = geometry;
            Thickness = thickness;
        }

        public StrokedGeometryRealization(Geometry geometry, double thickness, StrokeStyle strokeStyle)
            : base()
        {
            Geometry = geometry;
            Thickness = thickness;
            StrokeStyle = strokeStyle;
        }

        protected override Freezable CreateInstanceCore() => new StrokedGeometryRealization();

        protected override IGeometryRealization CreateDirect2DResource(IServiceProvider services)
        {
            IDeviceContext deviceContext = services.GetRequiredService<IDeviceContext>();
            IResourceCache resourceCache = services.GetRequiredService<IResourceCache>();

            // The geometry is resolved through IResourceCache, not created directly, unlike the
            // realization this method returns.
            IGeometry geometry = resourceCache.GetCachedOrCreateResource<IGeometry>(Geometry);
            IStrokeStyle? strokeStyle = resourceCache.SafeGetCachedOrCreateResource<IStrokeStyle>(StrokeStyle);

            double thickness = Thickness;
            // Raises the tolerance to at least Geometry.MinFlatteningTolerance; for instance, a
            // FlatteningTolerance of 0 uses that minimum instead.
            double flatteningTolerance = Math.Max(FlatteningTolerance, Geometry.MinFlatteningTolerance);

            // Thickness and flattening tolerance are narrowed from double to float for the device
            // call.
            IGeometryRealization realization = deviceContext.CreateStrokedGeometryRealization(geometry, (float)thickness, strokeStyle, (float)flatteningTolerance);

            return realization;
        }

        public StrokeStyle StrokeStyle
        {
            get => (StrokeStyle)GetValue(StrokeStyleProperty);
            set => SetValue(StrokeStyleProperty, value);
        }

        public double Thickness
        {
            get => (double)GetValue(ThicknessProperty).NotNull();
            set => SetValue(ThicknessProperty, DoubleUtil.GetBoxed(value));
        }
    }
}
