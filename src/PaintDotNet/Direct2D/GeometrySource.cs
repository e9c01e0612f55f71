/*
 * Converts a geometry into a recipe that can rebuild an equivalent Direct2D geometry on any
 * factory. At creation, the concrete geometry kind is detected and its defining data is read out.
 * Ellipses, rectangles and transforms keep their values, and paths are replayed into a sink
 * buffer. The result is a chain of delegates that holds no reference to the source object. Each
 * call to ToDirect2DGeometry, including through CreateResource, runs that chain against the given
 * factory and returns a newly built geometry.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using PaintDotNet.Rendering;
using System;
using System.Linq;

namespace PaintDotNet.Direct2D
{
    internal sealed class GeometrySource
        : IGeometrySource
    {
        /// <summary>
        /// Generated once per instance, so every resource built from this source reports the same
        /// ID.
        /// </summary>
        private readonly ResourceID resourceID;
        /// <summary>
        /// Built recursively by StreamToValueFactory; invoking it builds a whole geometry tree on
        /// the passed factory.
        /// </summary>
        private readonly Func<IDirect2DFactory, IGeometry> valueFactory;

        private GeometrySource(Func<IDirect2DFactory, IGeometry> valueFactory)
        {
            this.resourceID = ResourceID.Generate();
            this.valueFactory = valueFactory;
        }

        public IGeometry ToDirect2DGeometry()
        {
            // Falls back to the calling thread's factory, so the result belongs to that thread's
            // factory.
            return ToDirect2DGeometry(Direct2DFactory.PerThread);
        }

        public IGeometry ToDirect2DGeometry(IDirect2DFactory factory)
        {
            Validate.IsNotNull(factory, nameof(factory));

            return this.valueFactory(factory);
        }

        public static GeometrySource Create(UI.Media.Geometry geometry)
        {
            Validate.IsNotNull(geometry, nameof(geometry));

            return new GeometrySource(StreamToValueFactory(geometry));
        }

        public static GeometrySource Create(IGeometry geometry)
        {
            Validate.IsNotNull(geometry, nameof(geometry));

            return new GeometrySource(StreamToValueFactory(geometry));
        }

        private static Func<IDirect2DFactory, IGeometry> StreamToValueFactory(IEllipseGeometry geometry)
        {
            EllipseFloat ellipse = geometry.Ellipse;
            return (factory) => factory.CreateEllipseGeometry(ellipse);
        }

        /// <summary>
        /// The child delegates are built once, up front. Each invocation then rebuilds every child
        /// on the same factory before grouping them, so a group of three ellipses yields three new
        /// ellipse geometries per call.
        /// </summary>
        private static Func<IDirect2DFactory, IGeometryGroup> StreamToValueFactory(IGeometryGroup geometry)
        {
            FillMode fillMode = geometry.FillMode;
            Func<IDirect2DFactory, IGeometry>[] sourceGeometriesValueFactories = geometry
                .SourceGeometries
                .Select(sg => StreamToValueFactory(sg))
                .ToArrayEx();

            return (factory) => factory.CreateGeometryGroup(
                fillMode,
                sourceGeometriesValueFactories
                    .Select(sgvf => sgvf(factory))
                    .AsReadOnlyList());
        }

        private static Func<IDirect2DFactory, IPathGeometry> StreamToValueFactory(IPathGeometry geometry)
        {
            // The path's figures are recorded now, so later calls can replay them without touching
            // the original path.
            GeometrySinkBuffer sinkBuffer = new GeometrySinkBuffer();
            geometry.Stream(sinkBuffer);
            // Closing the buffer before any replay is required; without it the recorded figures
            // would be incomplete when ToPathGeometry runs.
            sinkBuffer.Close();

            return (factory) => sinkBuffer.ToPathGeometry(factory);
        }

        private static Func<IDirect2DFactory, IGeometry> StreamToValueFactory(IRectangleGeometry geometry)
        {
            RectFloat rect = geometry.Rect;
            return (factory) => factory.CreateRectangleGeometry(rect);
        }

        private static Func<IDirect2DFactory, IGeometry> StreamToValueFactory(IRoundedRectangleGeometry geometry)
        {
            RoundedRectFloat roundedRect = geometry.RoundedRect;
            return (factory) => factory.CreateRoundedRectangleGeometry(roundedRect);
        }

        private static Func<IDirect2DFactory, IGeometry> StreamToValueFactory(ITransformedGeometry geometry)
        {
            // The source delegate is built eagerly, so nested transforms are unwrapped at creation
            // time rather than on each call.
            Func<IDirect2DFactory, IGeometry> sourceGeometryValueFactory = StreamToValueFactory(geometry.SourceGeometry);
            Matrix3x2Float transform = geometry.Transform;
            return (factory) => factory.CreateTransformedGeometry(sourceGeometryValueFactory(factory), transform);
        }

        /// <summary>
        /// Kinds are probed in a fixed order, and the first successful query wins. Each query ref
        /// is disposed on leaving its using block. This is safe because the returned delegate
        /// captures only the values read from it.
        /// </summary>
        private static Func<IDirect2DFactory, IGeometry> StreamToValueFactory(IGeometry geometry)
        {
            using (IEllipseGeometry ellipseGeometry = geometry.TryCreateRef<IEllipseGeometry>())
            {
                if (ellipseGeometry != null)
                {
                    return StreamToValueFactory(ellipseGeometry);
                }
            }

            using (IGeometryGroup groupGeometry = geometry.TryCreateRef<IGeometryGroup>())
            {
                if (groupGeometry != null)
                {
                    return StreamToValueFactory(groupGeometry);
                }
            }

            using (IPathGeometry pathGeometry = geometry.TryCreateRef<IPathGeometry>())
            {
                if (pathGeometry != null)
                {
                    return StreamToValueFactory(pathGeometry);
                }
            }

            using (IRectangleGeometry rectangleGeometry = geometry.TryCreateRef<IRectangleGeometry>())
            {
                if (rectangleGeometry != null)
                {
                    return StreamToValueFactory(rectangleGeometry);
                }
            }

            using (IRoundedRectangleGeometry roundedRectangleGeometry = geometry.TryCreateRef<IRoundedRectangleGeometry>())
            {
                if (roundedRectangleGeometry != null)
                {
                    return StreamToValueFactory(roundedRectangleGeometry);
                }
            }

            using (ITransformedGeometry transformedGeometry = geometry.TryCreateRef<ITransformedGeometry>())
            {
                if (transformedGeometry != null)
                {
                    return StreamToValueFactory(transformedGeometry);
                }
            }

            // Reached only when the geometry is none of the six supported kinds.
            throw new ArgumentException();
        }

        private static Func<IDirect2DFactory, IGeometry> StreamToValueFactory(UI.Media.Geometry source)
        {
            // The cached Direct2D geometry is needed only while its data is read out, so it is
            // released right after.
            using (IGeometry geometry = source.GetCachedDirect2DGeometryRef())
            {
                return StreamToValueFactory(geometry);
            }
        }

        bool IResourceSource.IsResource => false;

        ResourceID IResourceSource.ResourceID => this.resourceID;

        /// <summary>
        /// The version is constant because the captured data never changes after construction.
        /// </summary>
        long IResourceSource.Version => 0;

        IObjectRef IResourceSource.CreateResource(IServiceProvider services)
        {
            // The factory comes from the supplied services. If none is registered and the result
            // is null, the validation in ToDirect2DGeometry throws.
            IDirect2DFactory factory = services.GetService<IDirect2DFactory>();
            return ToDirect2DGeometry(factory);
        }
    }
}
