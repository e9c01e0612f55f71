using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.UI.Media;

/// <summary>
/// The general measurements of a geometry, made on its Direct2D geometry built with the
/// per-thread Direct2D factory.
/// </summary>
partial class Geometry
{
    private readonly object cachedDirect2DGeometrySync = new object();
    private IGeometry? cachedDirect2DGeometry;
    private long cachedDirect2DGeometryVersion;

    /// <summary>
    /// A new reference to the Direct2D geometry of this object (Transform applied). It is built
    /// once per version of the geometry and kept until the geometry changes or is trimmed; the
    /// caller disposes the reference it gets.
    /// </summary>
    public IGeometry GetCachedDirect2DGeometry()
    {
        lock (this.cachedDirect2DGeometrySync)
        {
            long version = this.Version;
            if (this.cachedDirect2DGeometry is null || this.cachedDirect2DGeometryVersion != version)
            {
                this.cachedDirect2DGeometry?.Dispose();
                this.cachedDirect2DGeometry = null;

                using var services = new Direct2DServices(Direct2DFactory.PerThread);
                this.cachedDirect2DGeometry = CreateDirect2DGeometry(services);
                this.cachedDirect2DGeometryVersion = version;
            }

            return this.cachedDirect2DGeometry.CreateRef();
        }
    }

    private void ReleaseCachedDirect2DGeometry()
    {
        lock (this.cachedDirect2DGeometrySync)
        {
            this.cachedDirect2DGeometry?.Dispose();
            this.cachedDirect2DGeometry = null;
        }
    }

    private static float? ToFloatTolerance(double? tolerance)
    {
        return tolerance is double value ? (float)Math.Max(value, MinFlatteningTolerance) : null;
    }

    private RectDouble ComputeBoundsWithDirect2D()
    {
        using IGeometry geometry = GetCachedDirect2DGeometry();
        return geometry.GetBounds();
    }

    private bool FillContainsWithDirect2D(Point2Double hitPoint, double? tolerance)
    {
        using IGeometry geometry = GetCachedDirect2DGeometry();
        return geometry.FillContainsPoint((Point2Float)hitPoint, null, ToFloatTolerance(tolerance));
    }

    private bool FillContainsWithDirect2D(Geometry other, double? tolerance)
    {
        using IGeometry geometry = GetCachedDirect2DGeometry();
        using IGeometry otherGeometry = other.GetCachedDirect2DGeometry();
        GeometryRelation relation = geometry.CompareWithGeometry(otherGeometry, null, ToFloatTolerance(tolerance));
        // Direct2D has no relation of its own for equal shapes: they compare as Contains.
        return relation == GeometryRelation.Contains;
    }

    private double GetAreaWithDirect2D(double? tolerance)
    {
        using IGeometry geometry = GetCachedDirect2DGeometry();
        return geometry.ComputeArea(null, ToFloatTolerance(tolerance));
    }

    private double GetLengthWithDirect2D(double? tolerance)
    {
        using IGeometry geometry = GetCachedDirect2DGeometry();
        return geometry.ComputeLength(null, ToFloatTolerance(tolerance));
    }

    /// <summary>
    /// The services a geometry is built with outside of a render pass: the factory, and a
    /// resource cache that lives as long as one build, so a child geometry shared by several
    /// parents is built once and released at the end.
    /// </summary>
    private sealed class Direct2DServices
        : IServiceProvider,
          IResourceCache,
          IDisposable
    {
        private readonly IDirect2DFactory factory;
        private readonly Dictionary<(ResourceID, long, Type), IObjectRef> resources = new();

        public Direct2DServices(IDirect2DFactory factory)
        {
            this.factory = factory;
        }

        public object? GetService(Type serviceType)
        {
            if (serviceType == typeof(IDirect2DFactory))
            {
                return this.factory;
            }

            if (serviceType == typeof(IResourceCache))
            {
                return this;
            }

            return null;
        }

        public IObjectRef CreateResource(IResourceProvider resourceProvider)
        {
            return resourceProvider.CreateResource(this);
        }

        public IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            var key = (resourceProvider.ResourceID, resourceProvider.ResourceVersion, interfaceType);
            if (!this.resources.TryGetValue(key, out IObjectRef? resource))
            {
                resource = resourceProvider.CreateResource(this);
                this.resources.Add(key, resource);
            }

            return resource;
        }

        public IObjectRef? TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            var key = (resourceProvider.ResourceID, resourceProvider.ResourceVersion, interfaceType);
            return this.resources.TryGetValue(key, out IObjectRef? resource) ? resource : null;
        }

        public void Dispose()
        {
            foreach (IObjectRef resource in this.resources.Values)
            {
                resource.Dispose();
            }

            this.resources.Clear();
        }
    }
}
