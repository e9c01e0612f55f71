/*
 * Builds a Direct2D geometry group from a list of polygons, turning each polygon into one path
 * geometry with a single figure: the first point opens the figure and the remaining points are
 * added as straight line segments. Both methods convert the source coordinates into one float
 * scratch buffer sized to the largest polygon, so it is allocated once and overwritten for each
 * polygon. The child geometries are gathered in an array, combined by CreateGeometryGroup with the
 * caller's fill mode, and then freed. The destructive variant takes integer points and disposes
 * each input list as it consumes it.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    internal static class GeometryHelpers
    {
        /// <summary>
        /// Converts double-precision polygons; the input lists are only pinned and read, so the
        /// caller keeps ownership of them.
        /// </summary>
        public static unsafe IGeometry ToDirect2DGeometry(
            IDirect2DFactory factory,
            IReadOnlyList<IPinnableReadOnlyList<Point2Double>> polygonList,
            FillMode fillMode = FillMode.Alternate,
            FigureBegin figureBegin = FigureBegin.Filled,
            FigureEnd figureEnd = FigureEnd.Closed)
        {
            var polygonCount = polygonList.Count;

            // With no polygons the result is an empty group rather than null.
            if (polygonCount == 0)
            {
                return factory.CreateGeometryGroup(fillMode, []);
            }

            // A rented array may be longer than polygonCount, so only its first polygonCount slots
            // are filled and passed to the group.
            var childGeometryBuffer = ArrayPool<IGeometry>.Shared.Rent(polygonCount);

            // Example: polygons of 3, 7 and 5 points give maxPointCount 7, so the scratch list
            // holds 7 points (14 floats) and each polygon overwrites only its leading slots.
            var maxPointCount = polygonList[0].Count;

            for (int polygonIndex = 1; polygonIndex < polygonCount; ++polygonIndex)
            {
                var count = polygonList[polygonIndex].Count;
                maxPointCount = Math.Max(maxPointCount, count);
            }

            using var floatList = PooledNativeList<Point2Float>.Get();
            floatList.Count = maxPointCount;

            // The span handle is disposed in the finally block, which runs before the using
            // declaration releases floatList.
            var floatListSpanHandle = floatList.AcquireSpan();

            try
            {
                var floatListSpan = floatListSpanHandle.Span;

                fixed (Point2Float* pFloatListSpan = &floatListSpan.GetPinnableReference())
                {
                    for (int polygonIndex = 0; polygonIndex < polygonCount; polygonIndex++)
                    {
                        var polygon = polygonList[polygonIndex];
                        int pointCount = polygon.Count;

                        using var pinHandle = polygon.Pin();
                        var pDoubles = (double*)pinHandle.Pointer;
                        // Each point is two doubles, X then Y, hence pointCount * 2 values written
                        // as floats into the start of the scratch buffer.
                        DoubleUtil.ConvertToFloats(pDoubles, pointCount * 2, (float*)pFloatListSpan);

                        var geometry = factory.CreatePathGeometry();

                        using (var sink = geometry.Open())
                        {
                            // The first converted point opens the figure; by default figureBegin
                            // and figureEnd make it a filled, closed figure.
                            sink.BeginFigure(floatListSpanHandle.Span[0], figureBegin);

                            // A one-point polygon gets no line segments; for a 5-point polygon the
                            // slice covers indices 1 to 4.
                            if (pointCount > 1)
                            {
                                sink.AddLines(floatListSpanHandle.Span.Slice(1, pointCount - 1));
                            }

                            sink.EndFigure(figureEnd);
                            sink.Close();
                        }

                        childGeometryBuffer[polygonIndex] = geometry;
                    }
                }

                var outputGeometry = factory.CreateGeometryGroup(fillMode, childGeometryBuffer.AsSpan().Slice(0, polygonCount));

                // The children are freed once the group has been created from them, and the array
                // is cleared on return so the pool keeps no references to them.
                DisposableUtil.FreeContents(childGeometryBuffer);
                ArrayPool<IGeometry>.Shared.Return(childGeometryBuffer, clearArray: true);

                return outputGeometry;
            }
            finally
            {
                floatListSpanHandle.Dispose();
            }
        }

        /// <summary>
        /// Same conversion for integer points, but the using declaration in the loop disposes each
        /// input list, so the lists cannot be used after this call; the child array is a plain
        /// allocation of exactly polygonCount slots.
        /// </summary>
        public static unsafe IGeometry ToDirect2DGeometryDestructive(
            IDirect2DFactory factory,
            IReadOnlyList<IPooledList<Point2Int32>> polygonList,
            FillMode fillMode = FillMode.Alternate,
            FigureBegin figureBegin = FigureBegin.Filled,
            FigureEnd figureEnd = FigureEnd.Closed)
        {
            int polygonCount = polygonList.Count;

            if (polygonCount == 0)
            {
                return factory.CreateGeometryGroup(fillMode, Array.Empty<IGeometry>(), 0, 0);
            }

            var childGeometryBuffer = new IGeometry[polygonCount];

            var maxPointCount = polygonList[0].Count;

            for (int polygonIndex = 1; polygonIndex < polygonCount; ++polygonIndex)
            {
                var count = polygonList[polygonIndex].Count;
                maxPointCount = Math.Max(maxPointCount, count);
            }

            using var floatList = PooledNativeList<Point2Float>.Get();
            floatList.Count = maxPointCount;

            var floatListSpanHandle = floatList.AcquireSpan();

            try
            {
                var floatListSpan = floatListSpanHandle.Span;

                fixed (Point2Float* pFloatListSpan = &floatListSpan.GetPinnableReference())
                {
                    for (int polygonIndex = 0; polygonIndex < polygonCount; polygonIndex++)
                    {
                        using var pointPool = polygonList[polygonIndex];
                        var pointCount = pointPool.Count;

                        using var pinHandle = pointPool.Pin();
                        var pInts = (int*)pinHandle.Pointer;
                        // Two ints per point, converted to floats in the shared scratch buffer.
                        Int32Util.ConvertToFloats(pInts, pointCount * 2, (float*)pFloatListSpan);

                        var geometry = factory.CreatePathGeometry();

                        using (var sink = geometry.Open())
                        {
                            // Reads the first point through the pinned pointer, which addresses
                            // the same memory as Span[0].
                            sink.BeginFigure(pFloatListSpan[0], figureBegin);

                            if (pointCount > 1)
                            {
                                sink.AddLines(floatListSpanHandle.Span.Slice(1, pointCount - 1));
                            }

                            sink.EndFigure(figureEnd);
                            sink.Close();
                        }

                        childGeometryBuffer[polygonIndex] = geometry;
                    }
                }

                // The whole array is passed because it was allocated at exactly polygonCount.
                var outputGeometry = factory.CreateGeometryGroup(fillMode, childGeometryBuffer, 0, childGeometryBuffer.Length);

                DisposableUtil.FreeContents(childGeometryBuffer);

                return outputGeometry;
            }
            finally
            {
                floatListSpanHandle.Dispose();
            }
        }
    }
}
