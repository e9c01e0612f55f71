/*
 * Builds a device mesh, a triangle tessellation of a geometry, on a Direct2D device context.
 * Geometry, FlatteningTolerance and Transform are dependency properties that are read only when
 * the resource is created. The geometry's Direct2D form comes from the resource cache and is
 * tessellated into the mesh's sink using the transform and the clamped tolerance. The filled mesh
 * is then returned.
 */
using System;
using System.Windows;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.UI.Media
{
    internal sealed class GeometryMesh
        : Mesh
    {
        public static readonly DependencyProperty GeometryProperty = DependencyProperty.Register(
            nameof(Geometry),
            typeof(Geometry),
            typeof(GeometryMesh),
            new PropertyMetadata(
                Geometry.Empty,
                propertyChangedCallback: null,
                Geometry.CoerceGeometryPropertyEmptyCallback));

        public static readonly DependencyProperty FlatteningToleranceProperty = DependencyProperty.Register(
            nameof(FlatteningTolerance),
            typeof(double),
            typeof(GeometryMesh),
            new PropertyMetadata(Geometry.StandardFlatteningTolerance));

        public static readonly DependencyProperty TransformProperty = DependencyProperty.Register(
            nameof(Transform),
            typeof(Transform),
            typeof(GeometryMesh),
            new PropertyMetadata(
                Transform.Identity,
                propertyChangedCallback: null,
                Transform.CoerceTransformPropertyCallback));

        public GeometryMesh()
        {
        }

        public GeometryMesh(Geometry geometry)
        {
            this.Geometry = geometry;
        }

        public Geometry Geometry
        {
            get => (Geometry)this.GetValue(GeometryProperty).NotNull();
            set => this.SetValue(GeometryProperty, value.NotNull());
        }

        public double FlatteningTolerance
        {
            get => (double)this.GetValue(FlatteningToleranceProperty).NotNull();
            set => this.SetValue(FlatteningToleranceProperty, value.GetBoxed());
        }

        public Transform Transform
        {
            get => (Transform)this.GetValue(TransformProperty).NotNull();
            set => this.SetValue(TransformProperty, value.NotNull());
        }

        protected override IDeviceMesh CreateDirect2DResource(IServiceProvider services)
        {
            IResourceCache resourceCache = services.GetRequiredService<IResourceCache>();
            IDeviceContext deviceContext = services.GetRequiredService<IDeviceContext>();

            IGeometry geometry = resourceCache.GetCachedOrCreateResource<IGeometry>(this.Geometry);
            // An identity transform is passed to Tessellate as no matrix at all. Any other
            // transform's double-precision matrix is narrowed to a float matrix for the call.
            Matrix3x2Double? maybeTransform = this.Transform.IsIdentity ? null : this.Transform.Value;

            // The tolerance is clamped from below. For example, a FlatteningTolerance of 0, or a
            // negative value, becomes Geometry.MinFlatteningTolerance before it is narrowed to
            // float.
            double flatteningTolerance = Math.Max(this.FlatteningTolerance, Geometry.MinFlatteningTolerance);

            IDeviceMesh deviceMesh = deviceContext.CreateMesh();
            using ITessellationSink tessellationSink = deviceMesh.Open();

            geometry.Tessellate(
                tessellationSink,
                maybeTransform is Matrix3x2Double transform ? (Matrix3x2Float)transform : null,
                (float)flatteningTolerance);

            return deviceMesh;
        }
    }
}
