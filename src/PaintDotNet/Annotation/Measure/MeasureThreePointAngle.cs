/*
 * Measures the angle at the middle of three clicked points, from 0 to 180 degrees. Extra saved
 * points are dropped. Until three points exist, the angle is 0 and the label text is null.
 */
namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// The angle at the second of three clicked points, between the rays to the first and the
    /// third, in degrees from 0 to 180.
    /// </summary>
    public class MeasureThreePointAngle : MeasurePointList
    {
        public MeasureThreePointAngle(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureThreePointAngle)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureThreePointAngle;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureThreePointAngle(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureThreePointAngle)
        {
            styleModel = parentStyleModel;
            // Only the first three saved points are kept.
            pointArray.AddRange(points.Take(3));
            pointChange = false;
        }

        /// <summary>The angle in degrees; 0 until the three points are placed.</summary>
        public double Angle
        {
            get
            {
                if (pointArray.Count < 3)
                    return 0;

                PointF vertex = pointArray[1];
                double ax = pointArray[0].X - vertex.X, ay = pointArray[0].Y - vertex.Y;
                double bx = pointArray[2].X - vertex.X, by = pointArray[2].Y - vertex.Y;
                // Atan2 of the cross and dot products gives the signed angle between the rays, and
                // Abs drops the sign, so swapping the first and third points gives the same
                // result. Vertex (0,0), first (10,0), third (0,10): cross 100 and dot 0 give π/2,
                // which is 90 degrees. A ray of zero length gives Atan2(0, 0), which is 0.
                double angle = Math.Abs(Math.Atan2(ax * by - ay * bx, ax * bx + ay * by));
                return angle * 180.0 / Math.PI;
            }
        }

        protected override string GetMeasureText()
        {
            // Returns null while fewer than three points exist. The unit is unitAngle, not the
            // length unit.
            return pointArray.Count < 3 ? null : Format(Angle) + unitAngle;
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            // Only the formatted angle is stored; there is no pixel form.
            SetData(MeasureAttributes.Angle, Format(Angle));
            return data;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureThreePointAngle clone = (MeasureThreePointAngle)MemberwiseClone();
            return ClonePoints(clone, surfaceBox);
        }
    }
}
