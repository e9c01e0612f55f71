/*
 * Measures a polygon through clicked points: its area by the shoelace formula, its perimeter
 * including the closing side, and its number of edges. The perimeter is scaled by unitLength and
 * the area by its square. Both are recomputed from pointArray on each read, and GetData refills
 * the shared data dictionary.
 */
namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// A closed polygon through the clicked points: its area (shoelace formula) and perimeter, in
    /// pixels and in the current unit. The physical area takes the square of the pixel length.
    /// </summary>
    public class MeasurePolygon : MeasurePointList
    {
        public MeasurePolygon(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasurePolygon)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measurePolygon;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasurePolygon(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasurePolygon)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        protected override bool Closed => true;
        /// <summary>Area in square pixels.</summary>
        public double PixelArea
        {
            get
            {
                double sum = 0;
                int n = pointArray.Count;
                // The index (i + 1) % n wraps the last point back to the first. With 0 points the
                // loop does not run, and with 1 or 2 points the terms cancel, so the area is 0.
                for (int i = 0; i < n; i++)
                {
                    PointF a = pointArray[i];
                    PointF b = pointArray[(i + 1) % n];
                    // Products are taken in double. For the square (0,0),(10,0),(10,10),(0,10),
                    // the terms 0, 100, 100 and 0 sum to 200.
                    sum += (double)a.X * b.Y - (double)b.X * a.Y;
                }

                // Abs gives the same area for clockwise and counter-clockwise order; in the square
                // example, 200 / 2 = 100.
                return Math.Abs(sum) / 2.0;
            }
        }

        /// <summary>Area in the current unit squared.</summary>
        public double PhysicalArea => PixelArea * unitLength * unitLength;

        /// <summary>Perimeter in pixels (the closing side included).</summary>
        public double PixelCircumference
        {
            get
            {
                if (pointArray.Count < 2)
                    return 0;
                PointF first = pointArray[0], last = pointArray[pointArray.Count - 1];
                double dx = first.X - last.X, dy = first.Y - last.Y;
                // Adds the closing side from the last point back to the first, e.g. 5 for (3,4)
                // back to (0,0).
                return PolylineLength() + Math.Sqrt(dx * dx + dy * dy);
            }
        }

        protected override string GetMeasureText()
        {
            return Format(PhysicalArea) + unit + "²";
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            // A closed polygon has as many edges as points, so a triangle reports 3.
            SetData(MeasureAttributes.NumberOfEdges, pointArray.Count);
            SetData(MeasureAttributes.PixelArea, Math.Round(PixelArea, decimalPlaces));
            SetData(MeasureAttributes.PhysicalArea, Format(PhysicalArea));
            SetData(MeasureAttributes.PixelCircumference, Math.Round(PixelCircumference, decimalPlaces));
            SetData(MeasureAttributes.PhysicalCircumference, Format(PixelCircumference * unitLength));
            return data;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasurePolygon clone = (MeasurePolygon)MemberwiseClone();
            return ClonePoints(clone, surfaceBox);
        }
    }
}
