/*
 * Base class for device realizations of a Geometry at a given flattening tolerance, exposed to the
 * resource system through IResourceProvider. The resource ID and version come from the dependency
 * resource's ID and Version. Creation is delegated to the subclass's CreateDirect2DResource, and
 * CanUpdateResource always answers false.
 */
using System;
using System.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media
{
    internal abstract class GeometryRealization :
        DependencyResource,
        IResourceProvider<IGeometryRealization>
    {
        public static readonly DependencyProperty GeometryProperty = DependencyProperty.Register(
            nameof(Geometry),
            typeof(Geometry),
            typeof(GeometryRealization),
            new PropertyMetadata(
                Geometry.Empty,
                propertyChangedCallback: null,
                Geometry.CoerceGeometryPropertyEmptyCallback));

        public static readonly DependencyProperty FlatteningToleranceProperty = DependencyProperty.Register(
            nameof(FlatteningTolerance),
            typeof(double),
            typeof(GeometryRealization),
            new PropertyMetadata(Geometry.StandardFlatteningTolerance));

        /// <summary>
        /// Subclasses build the device realization here; this is the only creation path the
        /// provider exposes.
        /// </summary>
        protected abstract IGeometryRealization CreateDirect2DResource(IServiceProvider services);

        protected GeometryRealization()
        {
        }

        public Geometry Geometry
        {
            get => (Geometry)this.GetValue(GeometryProperty).NotNull();
            set => this.SetValue(GeometryProperty, value.NotNull());
        }

        public double FlatteningTolerance
        {
            get => (double)this.GetValue(FlatteningToleranceProperty).NotNull();
            set => SetValue(FlatteningToleranceProperty, value);
        }

        ResourceID IResourceProvider.ResourceID => this.ID;

        long IResourceProvider.ResourceVersion => this.Version;

        IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
        {
            return this.CreateDirect2DResource(services);
        }

        /// <summary>
        /// Always returns false. UpdateResource throws InvalidOperationException if it is called
        /// anyway.
        /// </summary>
        bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
        {
            return false;
        }

        void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
        {
            throw new InvalidOperationException();
        }
    }
}
