/*
 * Base class for gradient brushes. It adds the shared gradient settings (color interpolation
 * space, gradient stops and spread method) and narrows the Brush resource hooks to IGradientBrush.
 * Subclasses implement the typed CanUpdate and Update methods, and the sealed overrides cast the
 * device brush before calling them. The update check also requires that the existing device stop
 * collection can be kept for the current stops, interpolation space and spread method. Subclasses
 * build their stop collections through CreateDirect2DGradientStopCollection.
 */
using System;
using System.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media
{
    internal abstract class GradientBrush
        : Brush,
          IResourceProvider<IGradientBrush>
    {
        public static readonly DependencyProperty ColorInterpolationSpaceProperty = DependencyProperty.Register(
            nameof(ColorInterpolationSpace),
            typeof(ColorInterpolationSpace),
            typeof(GradientBrush),
            new PropertyMetadata(ColorInterpolationSpace.Srgb));

        public static readonly DependencyProperty GradientStopsProperty = DependencyProperty.Register(
            nameof(GradientStops),
            typeof(GradientStopCollection),
            typeof(GradientBrush),
            new PropertyMetadata());

        public static readonly DependencyProperty SpreadMethodProperty = DependencyProperty.Register(
            nameof(SpreadMethod),
            typeof(GradientSpreadMethod),
            typeof(GradientBrush),
            new PropertyMetadata(GradientSpreadMethod.Pad));

        protected abstract bool CanUpdateDirect2DResource(IGradientBrush resource, long oldVersion);

        protected abstract void UpdateDirect2DResource(IServiceProvider services, IGradientBrush resource);

        /// <summary>
        /// Starts with an empty stop collection, so GradientStops has a value from construction on.
        /// </summary>
        protected GradientBrush()
        {
            GradientStops = [];
        }

        protected GradientBrush(GradientStopCollection gradientStopCollection)
        {
            GradientStops = gradientStopCollection;
        }

        /// <summary>
        /// An in-place update is allowed only when the subclass agrees and the existing stop
        /// collection on the device brush still fits the current settings. The subclass check runs
        /// first and short-circuits the stop comparison.
        /// </summary>
        protected sealed override bool CanUpdateDirect2DResource(IDeviceBrush resource, long oldVersion)
        {
            IGradientBrush gradientBrush = (IGradientBrush)resource;
            return 
                this.CanUpdateDirect2DResource(gradientBrush, oldVersion) &&
                GradientStopCollection.CanUpdateDirect2DResource(
                    gradientBrush.GradientStopCollection,
                    this.GradientStops,
                    this.ColorInterpolationSpace,
                    this.SpreadMethod);
        }

        /// <summary>
        /// The cast assumes the device brush is an IGradientBrush, which is the type this provider
        /// declares.
        /// </summary>
        protected sealed override void UpdateDirect2DResource(IServiceProvider services, IDeviceBrush resource)
        {
            IGradientBrush gradientBrush = (IGradientBrush)resource;
            this.UpdateDirect2DResource(services, gradientBrush);
        }

        /// <summary>
        /// Falls back to GradientStopCollection.Empty if GradientStops is null. The stop collection
        /// is built on the given device context with this brush's interpolation space and spread
        /// method.
        /// </summary>
        protected IGradientStopCollection CreateDirect2DGradientStopCollection(IDeviceContext deviceContext)
        {
            return (this.GradientStops ?? GradientStopCollection.Empty)
                .CreateDirect2DResource(deviceContext, this.ColorInterpolationSpace, this.SpreadMethod);
        }

        /// <summary>
        /// Specifies which color space to use for linear blending in the GradientStops.
        /// </summary>
        public ColorInterpolationSpace ColorInterpolationSpace
        {
            get => (ColorInterpolationSpace)this.GetValue(ColorInterpolationSpaceProperty).NotNull();
            set => SetValue(ColorInterpolationSpaceProperty, value.GetBoxed());
        }

        /// <summary>
        /// Gets the colors to be used in this brush and their locations along the gradient axis. This is a dependency property.
        /// </summary>
        public GradientStopCollection GradientStops
        {
            get => (GradientStopCollection)this.GetValue(GradientStopsProperty).NotNull();
            set => this.SetValue(GradientStopsProperty, value.NotNull());
        }

        /// <summary>
        /// Specifies how to define the content that occurs outside the gradient axis. This is a dependency property.
        /// </summary>
        public GradientSpreadMethod SpreadMethod
        {
            get => (GradientSpreadMethod)GetValue(SpreadMethodProperty).NotNull();
            set => SetValue(SpreadMethodProperty, value.GetBoxed());
        }
    }
}
