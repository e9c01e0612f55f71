/*
 * Measures how far a fourth point lies from the circle set by the first three. Until the fourth
 * point exists, or when TryGetCircle finds no circle, the distance is 0 and the label text is
 * null. GetData still stores the values, so callers can read 0 before the shape is complete.
 */
namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// Point-to-circle-edge distance: the first three points give a circle, and the fourth
    /// point's distance to its edge is measured.
    /// </summary>
    public class MeasurePointEdgeSize : MeasurePointList
    {
        public MeasurePointEdgeSize(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasurePointEdgeSize)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measurePointEdgeSize;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasurePointEdgeSize(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasurePointEdgeSize)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>Distance in pixels from the fourth point to the circle; 0 until it is placed.</summary>
        public double PixelDistance
        {
            get
            {
                // Needs four points and a circle from TryGetCircle; if either is missing, the
                // result is 0.
                if (pointArray.Count < 4 || !TryGetCircle(pointArray, out double cx, out double cy, out double radius))
                    return 0;
                // Takes the absolute difference between the centre distance and the radius, so
                // points inside and outside both give positive values. A point 4 from the centre
                // of a radius-10 circle gives |4 - 10| = 6.
                return Math.Abs(Distance(pointArray[3], new PointF((float)cx, (float)cy)) - radius);
            }
        }

        /// <summary>Distance in the current unit.</summary>
        public double PhysicalDistance => PixelDistance * unitLength;

        protected override string GetMeasureText()
        {
            // Returns null, not an empty string, while fewer than four points exist.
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
            // The shallow copy still shares this object's point list when it is passed to
            // ClonePoints.
            return ClonePoints((MeasurePointEdgeSize)MemberwiseClone(), surfaceBox);
        }
    }
}
