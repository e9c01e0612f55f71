/*
 * Makes an independent copy of a Direct2D geometry by finding which concrete geometry interface it
 * implements and rebuilding an equal geometry of that kind with the given factory. Group and
 * transformed geometries recurse into their children, so nested structures are copied all the way
 * down. Path geometries are copied by streaming their figures into a fresh path geometry.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1
{
    internal static class GeometryUtil
    {
        /// <summary>
        /// Casts are tried in a fixed order and the first match wins. Each cast's reference is
        /// released when its using block ends, after the matching overload has returned. A geometry
        /// implementing none of these six interfaces ends in the exception at the bottom.
        /// </summary>
        public static IGeometry Clone(IDirect2DFactory1 factory, IGeometry geometry)
        {
            using (RefHolder<IEllipseGeometry> geometryAsEllipseGeometry = geometry.TryCastOrCreateRef<IEllipseGeometry>())
            {
                if (geometryAsEllipseGeometry.HasRef)
                {
                    return Clone(factory, geometryAsEllipseGeometry.Ref);
                }
            }

            using (RefHolder<IGeometryGroup> geometryAsGeometryGroup = geometry.TryCastOrCreateRef<IGeometryGroup>())
            {
                if (geometryAsGeometryGroup.HasRef)
                {
                    return Clone(factory, geometryAsGeometryGroup.Ref);
                }
            }

            using (RefHolder<IPathGeometry> geometryAsPathGeometry = geometry.TryCastOrCreateRef<IPathGeometry>())
            {
                if (geometryAsPathGeometry.HasRef)
                {
                    return Clone(factory, geometryAsPathGeometry.Ref);
                }
            }

            using (RefHolder<IRectangleGeometry> geometryAsRectangleGeometry = geometry.TryCastOrCreateRef<IRectangleGeometry>())
            {
                if (geometryAsRectangleGeometry.HasRef)
                {
                    return Clone(factory, geometryAsRectangleGeometry.Ref);
                }
            }

            using (RefHolder<IRoundedRectangleGeometry> geometryAsRoundRectangleGeometry = geometry.TryCastOrCreateRef<IRoundedRectangleGeometry>())
            {
                if (geometryAsRoundRectangleGeometry.HasRef)
                {
                    return Clone(factory, geometryAsRoundRectangleGeometry.Ref);
                }
            }

            using (RefHolder<ITransformedGeometry> geometryAsTransformedGeometry = geometry.TryCastOrCreateRef<ITransformedGeometry>())
            {
                if (geometryAsTransformedGeometry.HasRef)
                {
                    return Clone(factory, geometryAsTransformedGeometry.Ref);
                }
            }

            throw new UnreachableCodeException();
        }

        private static IEllipseGeometry Clone(IDirect2DFactory1 factory, IEllipseGeometry geometry)
        {
            // Rebuilt from the source's ellipse value alone.
            return factory.CreateEllipseGeometry(geometry.Ellipse);
        }

        private static IGeometryGroup Clone(IDirect2DFactory1 factory, IGeometryGroup geometry)
        {
            // Each source geometry is cloned through the general Clone, so a group holding another
            // group or a transformed geometry is copied in full; the new group keeps the original
            // fill mode.
            IGeometry[] sourceGeometries = new IGeometry[geometry.SourceGeometries.Count];
            for (int i = 0; i < sourceGeometries.Length; ++i)
            {
                sourceGeometries[i] = Clone(factory, geometry.SourceGeometries[i]);
            }
            
            return factory.CreateGeometryGroup(geometry.FillMode, sourceGeometries);
        }

        private static IPathGeometry Clone(IDirect2DFactory1 factory, IPathGeometry geometry)
        {
            // The source's figures are streamed into the new geometry's sink, which is closed
            // before the geometry is returned.
            IPathGeometry1 result = factory.CreatePathGeometry();
            using (IGeometrySink sink = result.Open())
            {
                geometry.Stream(sink);
                sink.Close();
            }

            return result;
        }

        private static IRectangleGeometry Clone(IDirect2DFactory1 factory, IRectangleGeometry geometry)
        {
            // Rebuilt from the source's rectangle value alone.
            return factory.CreateRectangleGeometry(geometry.Rect);
        }

        private static IRoundedRectangleGeometry Clone(IDirect2DFactory1 factory, IRoundedRectangleGeometry geometry)
        {
            // Rebuilt from the source's rounded rectangle value alone.
            return factory.CreateRoundedRectangleGeometry(geometry.RoundedRect);
        }

        private static ITransformedGeometry Clone(IDirect2DFactory1 factory, ITransformedGeometry geometry)
        {
            // The source is cloned first, so the result does not share its inner geometry with the
            // original; the original transform is applied to the copy.
            IGeometry sourceGeometry = Clone(factory, geometry.SourceGeometry);
            return factory.CreateTransformedGeometry(sourceGeometry, geometry.Transform);
        }
    }
}
