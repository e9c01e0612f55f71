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

        /// <summary>Radius in pixels; 0 while the points are fewer than three or on one line.</summary>
        public double PixelRadius => TryGetCircle(pointArray, out _, out _, out double r) ? r : 0;

        /// <summary>
        /// The central angle, in degrees, of the arc that runs from the first point through the
        /// second to the third.
        /// </summary>
        public double ArcAngle
        {
            get
            {
                if (!TryGetCircle(pointArray, out double cx, out double cy, out _))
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
