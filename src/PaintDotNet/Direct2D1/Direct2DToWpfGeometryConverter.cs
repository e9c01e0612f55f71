/*
 * Converts a Direct2D geometry into the matching WPF geometry by probing for each supported
 * geometry interface in a fixed order and using the first one that matches. Groups and transformed
 * geometries call back into Convert for their child or source geometries, so nested trees convert
 * recursively. Path geometries are replayed into a WPF-building sink, and the other shapes map
 * directly onto WPF constructors.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using WpfGeometry = System.Windows.Media.Geometry;
using WpfEllipseGeometry = System.Windows.Media.EllipseGeometry;
using WpfGeometryGroup = System.Windows.Media.GeometryGroup;
using WpfGeometryCollection = System.Windows.Media.GeometryCollection;
using WpfPathGeometry = System.Windows.Media.PathGeometry;
using WpfRectangleGeometry = System.Windows.Media.RectangleGeometry;
using WpfMatrixTransform = System.Windows.Media.MatrixTransform;
using WpfPoint = System.Windows.Point;
using WpfRect = System.Windows.Rect;

namespace PaintDotNet.Direct2D1
{
    internal static class Direct2DToWpfGeometryConverter
    {
        public static WpfGeometry Convert(IGeometry d2dGeometry)
        {
            // Each probe's reference handle is disposed when its using block ends, including on
            // the return path. If an object supports more than one interface, the earlier probe
            // decides the conversion.
            using (var ellipseGeometryRefHandle = d2dGeometry.TryCastOrCreateRef<IEllipseGeometry>())
            {
                if (ellipseGeometryRefHandle.Ref is not null)
                {
                    return ConvertImpl(ellipseGeometryRefHandle.Ref);
                }
            }

            using (var groupGeometryRefHandle = d2dGeometry.TryCastOrCreateRef<IGeometryGroup>())
            {
                if (groupGeometryRefHandle.Ref is not null)
                {
                    return ConvertImpl(groupGeometryRefHandle.Ref);
                }
            }

            using (var pathGeometryRefHandle = d2dGeometry.TryCastOrCreateRef<IPathGeometry>())
            {
                if (pathGeometryRefHandle.Ref is not null)
                {
                    return ConvertImpl(pathGeometryRefHandle.Ref);
                }
            }

            using (var rectangleGeometryRefHandle = d2dGeometry.TryCastOrCreateRef<IRectangleGeometry>())
            {
                if (rectangleGeometryRefHandle.Ref is not null)
                {
                    return ConvertImpl(rectangleGeometryRefHandle.Ref);
                }
            }

            using (var roundedRectGeometryRefHandle = d2dGeometry.TryCastOrCreateRef<IRoundedRectangleGeometry>())
            {
                if (roundedRectGeometryRefHandle.Ref is not null)
                {
                    return ConvertImpl(roundedRectGeometryRefHandle.Ref);
                }
            }

            using (var transformedGeometryRefHandle = d2dGeometry.TryCastOrCreateRef<ITransformedGeometry>())
            {
                if (transformedGeometryRefHandle.Ref is not null)
                {
                    return ConvertImpl(transformedGeometryRefHandle.Ref);
                }
            }

            // Reached only when none of the six probes matched.
            throw new ArgumentException("Unrecognized Direct2D geometry type: " + d2dGeometry.GetType().FullName);
        }

        private static WpfEllipseGeometry ConvertImpl(IEllipseGeometry ellipseGeometry)
        {
            Ellipse ellipse = ellipseGeometry.Ellipse;
            return new WpfEllipseGeometry((WpfPoint)ellipse.Center, ellipse.RadiusX, ellipse.RadiusY);
        }

        private static WpfGeometryGroup ConvertImpl(IGeometryGroup geometryGroup)
        {
            // FillMode is cast numerically to WPF's FillRule, so the mapping depends on the two
            // enums sharing underlying values.
            WpfGeometryGroup wpfGeometryGroup = new()
            {
                FillRule = (System.Windows.Media.FillRule)geometryGroup.FillMode,
            };

            WpfGeometryCollection children = wpfGeometryGroup.Children;

            foreach (IGeometry childGeometry in geometryGroup.SourceGeometries)
            {
                // A null child throws instead of being skipped.
                Validate.IsNotNull(childGeometry);

                // Recursive call, so nested groups, transforms and paths convert at any depth.
                WpfGeometry wpfChildGeometry = Convert(childGeometry);
                children.Add(wpfChildGeometry);
            }

            return wpfGeometryGroup;
        }

        private static WpfPathGeometry ConvertImpl(IPathGeometry pathGeometry)
        {
            using Direct2DToWpfGeometrySink geometrySink = new(true);
            // Stream replays every figure of the path into the sink, which must then be closed
            // before its PathGeometry is read.
            pathGeometry.Stream(geometrySink);
            geometrySink.Close();
            return geometrySink.PathGeometry;
        }

        private static WpfRectangleGeometry ConvertImpl(IRectangleGeometry rectangleGeometry)
        {
            return new WpfRectangleGeometry((WpfRect)rectangleGeometry.Rect);
        }

        private static WpfRectangleGeometry ConvertImpl(IRoundedRectangleGeometry roundedRectangleGeometry)
        {
            RoundedRect roundedRect = roundedRectangleGeometry.RoundedRect;
            // A rounded rectangle maps onto WPF's RectangleGeometry with corner radii, not onto a
            // separate type.
            return new WpfRectangleGeometry((WpfRect)roundedRect.Rect, roundedRect.RadiusX, roundedRect.RadiusY);
        }

        private static WpfGeometry ConvertImpl(ITransformedGeometry transformedGeometry)
        {
            // The source geometry converts recursively, and then the Direct2D matrix, widened to
            // double precision, becomes its WPF transform, replacing any transform the converted
            // geometry already had.
            WpfGeometry wpfGeometry = Convert(transformedGeometry.SourceGeometry);
            wpfGeometry.Transform = new WpfMatrixTransform((Matrix3x2Double)transformedGeometry.Transform);
            return wpfGeometry;
        }
    }
}
