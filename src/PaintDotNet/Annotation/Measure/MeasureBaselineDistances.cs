namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using PaintDotNet.Annotation.Enum;

    /// <summary>
    /// Base of the measurements that take a baseline from the first two points and measure, for
    /// every later point, its distance to the baseline along one axis: the segment from the point
    /// to its foot on the baseline is drawn, and the distances, their count and their mean are
    /// reported.
    /// </summary>
    public abstract class MeasureBaselineDistances : MeasurePointList
    {
        /// <summary>Places of the value labels, kept by the tool as it adds points.</summary>
        public List<RectangleF> RectangleFList = new List<RectangleF>();

        protected MeasureBaselineDistances(ISurfaceBox surfaceBox, DrawToolType toolType)
            : base(surfaceBox, toolType)
        {
        }

        /// <summary>True when the distances are measured along X (to a vertical baseline).</summary>
        protected abstract bool AlongX { get; }

        /// <summary>The foot of a point on the baseline's axis through the first point.</summary>
        protected PointF Foot(PointF p)
        {
            return AlongX ? new PointF(pointArray[0].X, p.Y) : new PointF(p.X, pointArray[0].Y);
        }

        /// <summary>Distances in pixels of the third and later points to the baseline.</summary>
        public List<double> PixelDistances
        {
            get
            {
                List<double> distances = new List<double>();
                for (int i = 2; i < pointArray.Count; i++)
                {
                    distances.Add(AlongX ? Math.Abs(pointArray[i].X - pointArray[0].X) : Math.Abs(pointArray[i].Y - pointArray[0].Y));
                }

                return distances;
            }
        }

        public double PixelAverageDistance
        {
            get
            {
                List<double> distances = PixelDistances;
                return distances.Count == 0 ? 0 : distances.Average();
            }
        }

        public override void Draw(Graphics g)
        {
            if (pointArray.Count < 2)
                return;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            using Pen pen = new Pen(Color.FromArgb(LineColor), Math.Max(1, LineWidth));
            pen.DashStyle = (DashStyle)LineStyle;
            g.DrawLine(pen, pointArray[0], pointArray[1]);

            using Font font = new Font(string.IsNullOrEmpty(FontName) ? FontFamily.GenericSansSerif.Name : FontName, FontSize > 0 ? FontSize : 9);
            using SolidBrush brush = new SolidBrush(Color.FromArgb(TextColor));
            List<double> distances = PixelDistances;
            for (int i = 2; i < pointArray.Count; i++)
            {
                g.DrawLine(pen, pointArray[i], Foot(pointArray[i]));
                g.DrawString(Format(distances[i - 2] * unitLength) + unit, font, brush, pointArray[i]);
            }
        }

        protected override bool PointInObject(Point point)
        {
            if (pointArray.Count >= 2 && PaintDotNet.Annotation.Label.DrawLine.DistanceToSegment(point, pointArray[0], pointArray[1]) <= 4)
                return true;
            for (int i = 2; i < pointArray.Count; i++)
            {
                if (PaintDotNet.Annotation.Label.DrawLine.DistanceToSegment(point, pointArray[i], Foot(pointArray[i])) <= 4)
                    return true;
            }

            return false;
        }

        protected override string GetMeasureText()
        {
            return null;
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            SetData(MeasureAttributes.NumberOfSegments, PixelDistances.Count);
            SetData(MeasureAttributes.PixelAverageDistance, Math.Round(PixelAverageDistance, decimalPlaces));
            SetData(MeasureAttributes.PhysicalAverageDistance, Format(PixelAverageDistance * unitLength));
            return data;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureBaselineDistances clone = ClonePoints((MeasureBaselineDistances)MemberwiseClone(), surfaceBox);
            clone.RectangleFList = new List<RectangleF>(RectangleFList);
            return clone;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }
    }
}
