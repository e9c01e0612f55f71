namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// Point-to-arc distance: the first three points give an arc (start, a point on it, end), and
    /// the fourth point's distance to the arc is measured: to the circle where the point lies
    /// within the arc's angle, else to the nearer end.
    /// </summary>
    public class MeasurePointArcSize : MeasurePointList
    {
        public MeasurePointArcSize(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasurePointArcSize)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measurePointArcSize;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasurePointArcSize(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasurePointArcSize)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>Distance in pixels from the fourth point to the arc; 0 until it is placed.</summary>
        public double PixelDistance
        {
            get
            {
                if (pointArray.Count < 4 || !TryGetCircle(pointArray, out double cx, out double cy, out double radius))
                    return 0;

                PointF p = pointArray[3];
                double start = Math.Atan2(pointArray[0].Y - cy, pointArray[0].X - cx);
                double middle = Math.Atan2(pointArray[1].Y - cy, pointArray[1].X - cx);
                double end = Math.Atan2(pointArray[2].Y - cy, pointArray[2].X - cx);
                double angle = Math.Atan2(p.Y - cy, p.X - cx);

                // The arc runs counter-clockwise from start to end when the middle point is on
                // that sweep, else clockwise, which is the counter-clockwise sweep from end to start.
                bool counterClockwise = Sweep(start, middle) <= Sweep(start, end);
                bool within = counterClockwise
                    ? Sweep(start, angle) <= Sweep(start, end)
                    : Sweep(end, angle) <= Sweep(end, start);

                if (within)
                    return Math.Abs(Distance(p, new PointF((float)cx, (float)cy)) - radius);
                return Math.Min(Distance(p, pointArray[0]), Distance(p, pointArray[2]));
            }
        }

        /// <summary>Distance in the current unit.</summary>
        public double PhysicalDistance => PixelDistance * unitLength;

        protected override string GetMeasureText()
        {
            return pointArray.Count < 4 ? null : Format(PhysicalDistance) + unit;
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            SetData(MeasureAttributes.PixelDistance, Math.Round(PixelDistance, decimalPlaces));
            SetData(MeasureAttributes.PhysicalDistance, Format(PhysicalDistance));
            return data;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            return ClonePoints((MeasurePointArcSize)MemberwiseClone(), surfaceBox);
        }
    }
}
