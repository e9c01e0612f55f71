/*
 * Convenience overloads over the Direct2D factory interfaces. They fill in defaults such as an
 * identity transform, empty dash arrays or whole-list ranges, build stroke style properties from
 * loose arguments, and forward to the full factory or system-layer calls. CombineGeometries
 * records a geometry combination into a new path geometry: it opens the sink, lets the source
 * geometry write into it, and closes it before returning.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.DirectWrite;
using PaintDotNet.Rendering;
using PaintDotNet.SystemLayer;
using System.Collections.Generic;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    internal static class Direct2DFactoryExtensions
    {
        public static IGeometry CreateGeometryFromTextLayout(
            this IDirect2DFactory1 factory,
            ITextLayout textLayout,
            float originX,
            float originY,
            bool isPixelSnappingDisabled = false,
            Matrix3x2Float? transform = null,
            float pixelsPerDip = 1f)
        {
            // A null transform becomes identity, so the system-layer call always receives a
            // concrete matrix.
            Matrix3x2Float m = transform is null ? Matrix3x2Float.Identity : transform.Value;
            return SystemLayer.DirectWrite.CreateGeometryFromTextLayout(factory, textLayout, originX, originY, isPixelSnappingDisabled, m, pixelsPerDip);
        }

        public static IGeometry CreateGeometryFromTextLayout(
            this IDirect2DFactory1 factory,
            ITextLayout textLayout,
            Point2Float origin,
            bool isPixelSnappingDisabled = false,
            Matrix3x2Float? transform = null,
            float pixelsPerDip = 1f)
        {
            // Splits the point into its coordinates and forwards to the overload above.
            return CreateGeometryFromTextLayout(factory, textLayout, origin.x, origin.y, isPixelSnappingDisabled, transform, pixelsPerDip);
        }

        /// <summary>
        /// Passes default render target properties.
        /// </summary>
        public static IRenderTarget CreateBitmapRenderTarget(this IDirect2DFactory factory, IBitmap bitmap)
            => factory.CreateBitmapRenderTarget(bitmap, default);

        public static IGeometry CreateEmptyGeometry(this IDirect2DFactory factory)
        {
            // A group over an empty list with a range of length zero yields a geometry containing
            // no geometries.
            return factory.CreateGeometryGroup(
                FillMode.Alternate,
                [],
                0,
                0);
        }

        public static IGeometry CreateInfiniteGeometry(this IDirect2DFactory factory)
            => factory.CreateRectangleGeometry(RectFloat.Infinite);

        public static IStrokeStyle CreateStrokeStyle(this IDirect2DFactory factory, StrokeStyleProperties strokeStyleProperties)
        {
            // No custom dash array: a null list with start index and length zero.
            return factory.CreateStrokeStyle(strokeStyleProperties, null, 0, 0);
        }

        public static IStrokeStyle CreateStrokeStyle(
            this IDirect2DFactory factory,
            CapStyle startCap, 
            CapStyle endCap, 
            CapStyle dashCap, 
            LineJoin lineJoin, 
            float miterLimit,
            DashStyle dashStyle, 
            float dashOffset)
        {
            var props = new StrokeStyleProperties(startCap, endCap, dashCap, lineJoin, miterLimit, dashStyle, dashOffset);
            return CreateStrokeStyle(factory, props);
        }

        public static IStrokeStyle CreateStrokeStyle(
            this IDirect2DFactory factory,
            CapStyle startCap,
            CapStyle endCap,
            CapStyle dashCap,
            LineJoin lineJoin,
            float miterLimit,
            DashStyle dashStyle,
            float dashOffset,
            IReadOnlyList<float>? dashes)
        {
            var props = new StrokeStyleProperties(startCap, endCap, dashCap, lineJoin, miterLimit, dashStyle, dashOffset);

            // Null and empty lists both collapse to a null list with length zero; for example,
            // dashes {4, 2} pass as index 0, length 2.
            int dashesLength = dashes is null || dashes.Count == 0 ? 0 : dashes.Count;
            IReadOnlyList<float>? dashesRef = dashesLength == 0 ? null : dashes;

            IStrokeStyle returnValue = factory.CreateStrokeStyle(props, dashesRef, 0, dashesLength);
            return returnValue;
        }

        public static IStrokeStyle CreateStrokeStyle(
            this IDirect2DFactory factory,
            CapStyle startCap,
            CapStyle endCap,
            CapStyle dashCap,
            LineJoin lineJoin,
            float miterLimit,
            DashStyle dashStyle,
            float dashOffset,
            IReadOnlyList<float>? dashes,
            int dashesStartIndex,
            int dashesLength)
        {
            var props = new StrokeStyleProperties(startCap, endCap, dashCap, lineJoin, miterLimit, dashStyle, dashOffset);
            // The dash range is forwarded as given, without the null or empty handling of the
            // overload above.
            return factory.CreateStrokeStyle(props, dashes, dashesStartIndex, dashesLength);
        }

        public static IGeometryGroup CreateGeometryGroup(this IDirect2DFactory factory, FillMode fillMode, IReadOnlyList<IGeometry> geometries)
            => factory.CreateGeometryGroup(fillMode, geometries, 0, geometries.Count);

        public static IGeometry CombineGeometries(
            this IDirect2DFactory factory,
            IGeometry sourceGeometry,
            IGeometry inputGeometry,
            GeometryCombineMode combineMode,
            Matrix3x2Float? inputGeometryTransform = null,
            float? flatteningTolerance = null)
        {
            // The combined outline is written into this new path geometry, which is returned.
            IPathGeometry pathGeometry = factory.CreatePathGeometry();

            using (IGeometrySink sink = pathGeometry.Open())
            {
                // The cast exposes the sink as the simplified sink type that CombineWithGeometry
                // writes to.
                var untypedSink = (ISimplifiedGeometrySink)sink;
                sourceGeometry.CombineWithGeometry(untypedSink,
                                                   inputGeometry,
                                                   combineMode,
                                                   inputGeometryTransform,
                                                   flatteningTolerance);

                // Closing finishes the path before the geometry is returned; Direct2D path
                // geometries cannot be used while their sink is still open.
                untypedSink.Close();
            }

            return pathGeometry;
        }
    }
}
