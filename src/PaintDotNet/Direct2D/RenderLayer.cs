/*
 * Describes a render layer as a freezable dependency resource with an optional size. When a
 * resource is requested, it asks the service provider for a device resource factory and creates a
 * layer. The size it passes is the current Size narrowed from double to float, or null if no size
 * was set.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Windows;

namespace PaintDotNet.Direct2D
{
    public sealed class RenderLayer
        : DependencyResource
        , ILayerSource
    {
        public RenderLayer()
        {
        }

        public RenderLayer(SizeDouble size)
        {
            Size = size;
        }

        /// <summary>
        /// Freezable calls this for clones, so it must return a fresh RenderLayer.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new RenderLayer();
        }

        public SizeDouble? Size
        {
            get => (SizeDouble?)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        /// <summary>
        /// Defaults to null, so a layer built with the parameterless constructor creates its layer
        /// with no size.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(nameof(Size), typeof(SizeDouble?), typeof(RenderLayer), new PropertyMetadata(null));

        bool IResourceSource.IsResource => false;
        ResourceID IResourceSource.ResourceID => ResourceID;
        long IResourceSource.Version => Version;

        IObjectRef IResourceSource.CreateResource(IServiceProvider services)
        {
            IDeviceResourceFactory factory = services.GetService<IDeviceResourceFactory>();
            SizeDouble? theSize = Size;
            // Size is read once into a local; for example, a 1920.5 x 1080 size becomes a 1920.5f
            // x 1080f SizeFloat.
            return factory.CreateLayer(theSize == null ? null : (SizeFloat?)(SizeFloat)theSize.Value);
        }
    }
}
