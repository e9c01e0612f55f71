/*
 * Abstract base for brushes. It supplies the shared Opacity and Transform properties and adapts
 * the untyped IResourceProvider contract to the typed create, can-update and update methods each
 * brush implements. The resource cache sees the brush's ID and Version through the interface. The
 * explicit members cast the IObjectRef they receive to IDeviceBrush before forwarding, so a
 * resource of any other type fails with an invalid cast.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal abstract class Brush
        : DependencyResource,
          IResourceProvider<IDeviceBrush>
    {
        protected Brush()
        {
        }

        public new Brush Clone() => (Brush)base.Clone();

        public new Brush CloneCurrentValue() => (Brush)base.CloneCurrentValue();

        public double Opacity
        {
            get => (double)GetValue(OpacityProperty).NotNull();
            // Defaults to 1.0, fully opaque, and is narrowed to float when brush properties are
            // built.
            set => SetValue(OpacityProperty, value.GetBoxed());
        }

        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register(
                nameof(Opacity),
                typeof(double),
                typeof(Brush),
                new PropertyMetadata(1.0.GetBoxed()));

        public Transform Transform
        {
            get => (Transform)GetValue(TransformProperty).NotNull();
            // Null is rejected on set, and Transform's coerce callback runs on assigned values;
            // the default is Transform.Identity.
            set => SetValue(TransformProperty, value.NotNull());
        }

        public static readonly DependencyProperty TransformProperty =
            DependencyProperty.Register(
                nameof(Transform),
                typeof(Transform),
                typeof(Brush),
                new PropertyMetadata(
                    Transform.Identity,
                    null,
                    Transform.CoerceTransformPropertyCallback));

        /// <summary>
        /// Subclasses pass this to Direct2D when creating a brush. The transform's Value matrix
        /// becomes a 3x2 float matrix, so opacity 0.5 with an identity transform yields (0.5f,
        /// identity).
        /// </summary>
        protected BrushProperties GetDirect2DBrushProperties()
        {
            var opacity = (float)Opacity;
            var transform = Transform.Value;
            var direct2DTransform = (Matrix3x2Float)transform;
            return new(opacity, direct2DTransform);
        }

        protected abstract IDeviceBrush CreateDirect2DResource(IServiceProvider services);

        protected abstract bool CanUpdateDirect2DResource(IDeviceBrush resource, long oldVersion);

        protected abstract void UpdateDirect2DResource(IServiceProvider services, IDeviceBrush resource);

        ResourceID IResourceProvider.ResourceID => ID;

        long IResourceProvider.ResourceVersion => Version;

        IObjectRef IResourceProvider.CreateResource(IServiceProvider services) =>
            CreateDirect2DResource(services);

        protected bool CanUpdateDirect2DResource(IObjectRef resource, long oldVersion) =>
            CanUpdateDirect2DResource((IDeviceBrush)resource, oldVersion);

        bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion) =>
            CanUpdateDirect2DResource(resource, oldVersion);

        void IResourceProvider.UpdateResource(
            IServiceProvider services,
            IObjectRef resource,
            long oldVersion)
        {
            // oldVersion is not forwarded; the typed updater works from the brush's current
            // property values instead.
            UpdateDirect2DResource(services, (IDeviceBrush)resource);
        }
    }
}
