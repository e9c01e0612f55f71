using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1
{
    internal static class GeometryListExtensions
    {
        /// <summary>
        /// A Direct2D path geometry with one figure per polygon of the list: the figure starts at
        /// the polygon's first point and runs through the others, begun and ended as given, with
        /// the fill mode given (Alternate gives holes where polygons overlap an odd number of
        /// times).
        /// </summary>
        public static IGeometry ToDirect2DGeometry(
            this GeometryList geometryList,
            IDirect2DFactory factory,
            FillMode fillMode,
            FigureBegin figureBegin,
            FigureEnd figureEnd)
        {
            ArgumentNullException.ThrowIfNull(geometryList);
            ArgumentNullException.ThrowIfNull(factory);

            IPathGeometry pathGeometry = factory.CreatePathGeometry();

            using (IGeometrySink sink = pathGeometry.Open())
            {
                sink.SetFillMode(fillMode);

                foreach (IReadOnlyList<Point2Double> polygon in geometryList.GetPolygonList())
                {
                    if (polygon.Count == 0)
                    {
                        continue;
                    }

                    sink.BeginFigure((Point2Float)polygon[0], figureBegin);

                    if (polygon.Count > 1)
                    {
                        Point2Float[] points = new Point2Float[polygon.Count - 1];
                        for (int i = 1; i < polygon.Count; ++i)
                        {
                            points[i - 1] = (Point2Float)polygon[i];
                        }

                        sink.AddLines(points);
                    }

                    sink.EndFigure(figureEnd);
                }

                sink.Close();
            }

            return pathGeometry;
        }
    }
}
