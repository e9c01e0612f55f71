/*
 * Shortcut overloads on IGeometryFactory that turn simple arguments into the factory's core calls.
 * They cover empty and infinite geometries, stroke styles with or without dash arrays, whole-list
 * geometry groups, geometry lists, combined geometries and rounded rectangles. Each forwards to
 * one factory call, except CombineGeometries, which builds a path geometry through a sink.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D
{
    public static class GeometryFactoryExtensions
    {
        public static IGeometry CreateEmptyGeometry(this IGeometryFactory factory)
        {
            // An empty geometry is a group with no children, using the range 0 to 0 of an empty
            // array.
            IGeometry geometry = factory.CreateGeometryGroup(FillMode.Alternate, Array.Empty<IGeometry>(), 0, 0);
            return geometry;
        }

        public static IGeometry CreateInfiniteGeometry(this IGeometryFactory factory)
        {
            // A rectangle covering RectFloat.Infinite is used as the unbounded geometry.
            IGeometry geometry = factory.CreateRectangleGeometry(RectFloat.Infinite);
            return geometry;
        }

        public static IStrokeStyle CreateStrokeStyle(this IGeometryFactory factory, StrokeStyleProperties strokeStyleProperties)
        {
            return factory.CreateStrokeStyle(strokeStyleProperties, null, 0, 0);
        }

        public static IStrokeStyle CreateStrokeStyle(this IGeometryFactory factory, StrokeStyleProperties strokeStyleProperties, float[] dashes)
        {
            // A null dash array gives a length of 0, so the array is never indexed. The array {4,
            // 2} gives start 0 and length 2.
            return factory.CreateStrokeStyle(strokeStyleProperties, dashes, 0, dashes != null ? dashes.Length : 0);
        }

        public static IStrokeStyle CreateStrokeStyle(
            this IGeometryFactory factory,
            CapStyle startCap,
            CapStyle endCap,
            CapStyle dashCap,
            LineJoin lineJoin,
            float miterLimit,
            DashStyle dashStyle,
            float dashOffset)
        {
            return CreateStrokeStyle(factory, new StrokeStyleProperties(startCap, endCap, dashCap, lineJoin, miterLimit, dashStyle, dashOffset));
        }

        public static IStrokeStyle CreateStrokeStyle(
            this IGeometryFactory factory,
            CapStyle startCap,
            CapStyle endCap,
            CapStyle dashCap,
            LineJoin lineJoin,
            float miterLimit,
            DashStyle dashStyle,
            float dashOffset,
            IReadOnlyList<float> dashes)
        {
            // An empty list is passed as null as well as with length 0, so the factory sees no
            // dash list at all.
            return factory.CreateStrokeStyle(new StrokeStyleProperties(startCap, endCap, dashCap, lineJoin, miterLimit, dashStyle, dashOffset), (dashes == null || dashes.Count == 0) ? null : dashes, 0, dashes != null ? dashes.Count : 0);
        }

        public static IStrokeStyle CreateStrokeStyle(
            this IGeometryFactory factory,
            CapStyle startCap,
            CapStyle endCap,
            CapStyle dashCap,
            LineJoin lineJoin,
            float miterLimit,
            DashStyle dashStyle,
            float dashOffset,
            IReadOnlyList<float> dashes,
            int dashesStartIndex,
            int dashesLength)
        {
            return factory.CreateStrokeStyle(new StrokeStyleProperties(startCap, endCap, dashCap, lineJoin, miterLimit, dashStyle, dashOffset), dashes, dashesStartIndex, dashesLength);
        }

        public static IGeometry CreateGeometry(
            this IGeometryFactory factory,
            GeometryList geometryList)
        {
            // Figures are converted as filled and closed, with alternate (even-odd) fill.
            return geometryList.ToDirect2DGeometry(factory, FillMode.Alternate, FigureBegin.Filled, FigureEnd.Closed);
        }

        public static IGeometryGroup CreateGeometryGroup(this IGeometryFactory factory, FillMode fillMode, IReadOnlyList<IGeometry> geometries)
        {
            // Reads geometries.Count directly, so a null list throws NullReferenceException here.
            return factory.CreateGeometryGroup(fillMode, geometries, 0, geometries.Count);
        }

        public static IGeometry CombineGeometries(this IGeometryFactory factory, IGeometry sourceGeometry, IGeometry inputGeometry, GeometryCombineMode combineMode, Matrix3x2Float? inputGeometryTransform = null, float? flatteningTolerance = null)
        {
            IPathGeometry outputPathGeometry = factory.CreatePathGeometry();

            // CombineWithGeometry writes the result into the sink, and Close must run before the
            // path geometry is used. The using block disposes the sink even if the combine throws.
            using (IGeometrySink outputSink = outputPathGeometry.Open())
            {
                sourceGeometry.CombineWithGeometry(outputSink, inputGeometry, combineMode, inputGeometryTransform, flatteningTolerance);
                outputSink.Close();
            }

            return outputPathGeometry;
        }

        public static IRoundedRectangleGeometry CreateRoundedRectangleGeometry(this IGeometryFactory factory, RectFloat rect, float radius)
        {
            // A single radius is used for both axes, so radius 5 gives 5 by 5 corners.
            return CreateRoundedRectangleGeometry(factory, rect, radius, radius);
        }

        public static IRoundedRectangleGeometry CreateRoundedRectangleGeometry(this IGeometryFactory factory, RectFloat rect, float radiusX, float radiusY)
        {
            return factory.CreateRoundedRectangleGeometry(new RoundedRectFloat(rect, radiusX, radiusY));
        }
    }
}
