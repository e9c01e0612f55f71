namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// An arc through three points (start, a point on the arc, end): the radius of the circle
    /// through them, the arc's central angle and its length.
    /// </summary>
    public class MeasureThreePointArc : MeasurePointList
    {
        public MeasureThreePointArc(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureThreePointArc)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureThreePointArc;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureThreePointArc(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureThreePointArc)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>Centre and radius of the circle through the three points; false when they are on one line.</summary>
        private bool TryGetCircle(out double cx, out double cy, out double radius)
        {
            cx = cy = radius = 0;
            if (pointArray.Count < 3)
                return false;

            double ax = pointArray[0].X, ay = pointArray[0].Y;
            double bx = pointArray[1].X, by = pointArray[1].Y;
            double x3 = pointArray[2].X, y3 = pointArray[2].Y;
            double d = 2 * (ax * (by - y3) + bx * (y3 - ay) + x3 * (ay - by));
            if (Math.Abs(d) < 1e-9)
                return false;

            double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by, c2 = x3 * x3 + y3 * y3;
            cx = (a2 * (by - y3) + b2 * (y3 - ay) + c2 * (ay - by)) / d;
            cy = (a2 * (x3 - bx) + b2 * (ax - x3) + c2 * (bx - ax)) / d;
            radius = Math.Sqrt((ax - cx) * (ax - cx) + (ay - cy) * (ay - cy));
            return true;
        }

        /// <summary>Radius in pixels; 0 while the points are fewer than three or on one line.</summary>
        public double PixelRadius => TryGetCircle(out _, out _, out double r) ? r : 0;

        /// <summary>
        /// The central angle, in degrees, of the arc that runs from the first point through the
        /// second to the third.
        /// </summary>
        public double ArcAngle
        {
            get
            {
                if (!TryGetCircle(out double cx, out double cy, out _))
                    return 0;

                double start = Math.Atan2(pointArray[0].Y - cy, pointArray[0].X - cx);
                double middle = Math.Atan2(pointArray[1].Y - cy, pointArray[1].X - cx);
                double end = Math.Atan2(pointArray[2].Y - cy, pointArray[2].X - cx);
                double toEnd = Sweep(start, end);
                // The arc through the middle point goes the other way round when the middle point
                // is not on the counter-clockwise sweep from start to end.
                double sweep = Sweep(start, middle) <= toEnd ? toEnd : 2 * Math.PI - toEnd;
                return sweep * 180.0 / Math.PI;
            }
        }

        private static double Sweep(double from, double to)
        {
            double sweep = to - from;
            while (sweep < 0)
                sweep += 2 * Math.PI;
            return sweep;
        }

        /// <summary>Arc length in pixels.</summary>
        public double PixelArcLength => PixelRadius * ArcAngle * Math.PI / 180.0;

        /// <summary>Arc length in the current unit.</summary>
        public double PhysicalArcLength => PixelArcLength * unitLength;

        protected override string GetMeasureText()
        {
            return pointArray.Count < 3 ? null : Format(PhysicalArcLength) + unit;
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            SetData(MeasureAttributes.PixelRadius, Math.Round(PixelRadius, decimalPlaces));
            SetData(MeasureAttributes.PhysicalRadius, Format(PixelRadius * unitLength));
            SetData(MeasureAttributes.Angle, Format(ArcAngle));
            SetData(MeasureAttributes.PixelArcLength, Math.Round(PixelArcLength, decimalPlaces));
            SetData(MeasureAttributes.PhysicalArcLength, Format(PhysicalArcLength));
            return data;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            return ClonePoints((MeasureThreePointArc)MemberwiseClone(), surfaceBox);
        }
    }
}
