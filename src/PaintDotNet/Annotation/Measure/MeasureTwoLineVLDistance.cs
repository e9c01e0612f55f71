/*
 * Measures the distance between two lines along a perpendicular. Points 1-2 and 3-4 give the
 * lines. SecondMiddle and FootOnFirst give the ends of the drawn perpendicular, and PixelDistance
 * comes from PointToLineDistance on the same middle point. Draw builds up as points arrive, and
 * every member that reads indices 2 and 3 is reached only once four points exist.
 */
namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// Distance between two lines along a perpendicular: points 1-2 give the first line and
    /// points 3-4 the second. The perpendicular to the first line through the middle of the
    /// second meets the two lines at two points, and the distance between these is measured.
    /// </summary>
    public class MeasureTwoLineVLDistance : MeasurePointList
    {
        public MeasureTwoLineVLDistance(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureTwoLineVLDistance)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureTwoLineVLDistance;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureTwoLineVLDistance(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureTwoLineVLDistance)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>The middle of the second line.</summary>
        private PointF SecondMiddle => new PointF((pointArray[2].X + pointArray[3].X) / 2, (pointArray[2].Y + pointArray[3].Y) / 2);

        /// <summary>The foot of the second line's middle on the first line.</summary>
        private PointF FootOnFirst
        {
            get
            {
                PointF a = pointArray[0], b = pointArray[1], p = SecondMiddle;
                double dx = b.X - a.X, dy = b.Y - a.Y;
                double lengthSquared = dx * dx + dy * dy;
                // When points 1 and 2 coincide there is no direction, so the first point itself is
                // returned as the foot, which avoids a division by zero.
                if (lengthSquared == 0)
                    return a;
                // t is the projection along the first line and is not clamped, so the foot can lie
                // beyond either end. With a (0,0), b (10,0) and middle (4,6), t = 40 / 100 = 0.4
                // and the foot is (4,0).
                double t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengthSquared;
                return new PointF((float)(a.X + t * dx), (float)(a.Y + t * dy));
            }
        }

        /// <summary>Distance in pixels; 0 until the four points are placed.</summary>
        public double PixelDistance => pointArray.Count < 4 ? 0 : PointToLineDistance(SecondMiddle, pointArray[0], pointArray[1]);

        /// <summary>
        /// Scales the pixel distance by unitLength, e.g. 6 pixels at 0.5 give 3.
        /// </summary>
        public double PhysicalDistance => PixelDistance * unitLength;

        public override void Draw(Graphics g)
        {
            // Drawing grows with the points: nothing below two, the first line at two, the second
            // segment from three, and the dashed perpendicular and label at four.
            if (pointArray.Count < 2)
                return;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            using Pen pen = new Pen(Color.FromArgb(LineColor), Math.Max(1, LineWidth));
            pen.DashStyle = (DashStyle)LineStyle;
            g.DrawLine(pen, pointArray[0], pointArray[1]);
            if (pointArray.Count < 3)
                return;
            g.DrawLine(pen, pointArray[2], pointArray[pointArray.Count - 1]);
            if (pointArray.Count < 4)
                return;

            // The same pen is reused, so the dash is set only after both solid lines have been
            // drawn.
            pen.DashStyle = DashStyle.Dash;
            g.DrawLine(pen, SecondMiddle, FootOnFirst);
            using Font font = new Font(string.IsNullOrEmpty(FontName) ? FontFamily.GenericSansSerif.Name : FontName, FontSize > 0 ? FontSize : 9);
            using SolidBrush brush = new SolidBrush(Color.FromArgb(TextColor));
            // The label is anchored at the middle of the second line.
            g.DrawString(GetMeasureText(), font, brush, SecondMiddle);
        }

        protected override string GetMeasureText()
        {
            // Returns null while fewer than four points exist.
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
            // ClonePoints with the target surface.
            return ClonePoints((MeasureTwoLineVLDistance)MemberwiseClone(), surfaceBox);
        }
    }
}
