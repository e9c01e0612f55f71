/*
 * Brush is an abstract base that gives a brush an opacity and a transform as dependency properties
 * and turns itself into a Direct2D device brush through IResourceProvider. The cache identity and
 * version come from the base DependencyResource ID and Version. Creation goes to the abstract
 * CreateDirect2DResource. The untyped CanUpdateResource and UpdateResource calls cast the resource
 * to IBrush and forward to typed overloads. An update writes the shared opacity and transform onto
 * the existing brush first, then lets the subclass write its own state.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using IBrush = PaintDotNet.Direct2D1.IDeviceBrush;

namespace PaintDotNet.UI.Media
{
    internal abstract class Brush
        : DependencyResource,
        IResourceProvider<IBrush>
    {
        /// <summary>
        /// Opacity defaults to 1.0, which is fully opaque, and is stored as a double even though
        /// the native brush takes a float.
        /// </summary>
        public static readonly System.Windows.DependencyProperty OpacityProperty =
            System.Windows.DependencyProperty.Register(
                nameof(Opacity),
                typeof(double),
                typeof(Brush),
                new System.Windows.PropertyMetadata(DoubleUtil.GetBoxed(1.0)));

        /// <summary>
        /// The default is Transform.Identity. Values pass through
        /// Transform.CoerceTransformPropertyCallback before they are stored.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TransformProperty =
            System.Windows.DependencyProperty.Register(
                nameof(Transform),
                typeof(Transform),
                typeof(Brush),
                new System.Windows.PropertyMetadata(
                    Transform.Identity,
                    propertyChangedCallback: null,
                    Transform.CoerceTransformPropertyCallback));

        protected Brush() 
            : base()
        {
        }

        public new Brush Clone()
        {
            return (Brush)base.Clone();
        }

        public new Brush CloneCurrentValue()
        {
            return (Brush)base.CloneCurrentValue();
        }

        /// <summary>
        /// Opacity is narrowed from double to float and the transform matrix becomes
        /// Matrix3x2Float, the single-precision forms the Direct2D brush properties take.
        /// Subclasses can use this when creating a brush.
        /// </summary>
        protected BrushProperties GetDirect2DBrushProperties()
        {
            return new BrushProperties(
                (float)this.Opacity,
                (Matrix3x2Float)this.Transform.Value);
        }

        public double Opacity
        {
            get => (double)this.GetValue(OpacityProperty);
            set => this.SetValue(OpacityProperty, DoubleUtil.GetBoxed(value));
        }

        public Transform Transform
        {
            get => (Transform)this.GetValue(TransformProperty);
            set => this.SetValue(TransformProperty, value);
        }

        protected abstract IBrush CreateDirect2DResource(IServiceProvider services);

        #region IResourceProvider

        /// <summary>
        /// The base ID and Version are what the resource cache sees as this brush's identity and
        /// version.
        /// </summary>
        ResourceID IResourceProvider.ResourceID
        {
            get => base.ID;
        }

        long IResourceProvider.ResourceVersion
        {
            get => base.Version;
        }

        IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
        {
            return CreateDirect2DResource(services);
        }

        /// <summary>
        /// This bridge casts the untyped resource to IBrush and dispatches to the abstract typed
        /// overload. If the resource is not an IBrush, the cast throws InvalidCastException.
        /// </summary>
        protected bool CanUpdateDirect2DResource(
            IObjectRef resource,
            long oldVersion)
        {
            return CanUpdateDirect2DResource((IBrush)resource, oldVersion);
        }

        bool IResourceProvider.CanUpdateResource(
            IObjectRef resource,
            long oldVersion)
        {
            return CanUpdateDirect2DResource(resource, oldVersion);
        }

        protected abstract bool CanUpdateDirect2DResource(
            IBrush resource,
            long oldVersion);

        /// <summary>
        /// The shared brush state is pushed before the subclass state. Each value is written only
        /// when it differs from what the native brush already holds, compared after conversion to
        /// float. For example, if Opacity is still 0.5 and the brush already has 0.5f, no write
        /// happens.
        /// </summary>
        protected void UpdateDirect2DResource(
            IServiceProvider services,
            IObjectRef resource)
        {
            IBrush resTyped = (IBrush)resource;

            float currentOpacity = (float)this.Opacity;
            if (resTyped.Opacity != currentOpacity)
            {
                resTyped.Opacity = currentOpacity;
            }

            Matrix3x2Float currentTransform = (Matrix3x2Float)this.Transform.Value;
            if (resTyped.Transform != currentTransform)
            {
                resTyped.Transform = currentTransform;
            }

            // Because resTyped is IBrush, overload resolution picks the abstract typed overload
            // here, not this method, so there is no recursion.
            this.UpdateDirect2DResource(services, resTyped);
        }

        void IResourceProvider.UpdateResource(
            IServiceProvider services,
            IObjectRef resource,
            long oldVersion)
        {
            // oldVersion is dropped here. The update relies on comparing the current values
            // instead of looking at which version changed.
            this.UpdateDirect2DResource(services, resource);
        }

        protected abstract void UpdateDirect2DResource(
            IServiceProvider services,
            IBrush resource);

        #endregion
    }
}
