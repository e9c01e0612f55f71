namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;
    using System.Windows.Forms;

    /// <summary>
    /// Base of the measurements made of clicked points (line, polygon, angle): each point is a
    /// handle, numbered from 1. Lengths are in image pixels; <c>unitLength</c> is the length of
    /// one pixel in the current unit, so a physical length is pixels * unitLength and a physical
    /// area pixels² * unitLength².
    /// </summary>
    public abstract class MeasurePointList : MeasureDrawObject
    {
        public List<PointF> pointArray = new List<PointF>();

        /// <summary>True while the tool is still placing the points.</summary>
        public bool pointChange = true;
        public bool mouseUpPointChange = true;
        public bool moved;

        /// <summary>
        /// The unit comes from the surface: GetPxPerUnit gives the unit's enum name, display
        /// string and short text, and getMeasureInfo the length of one pixel in that unit.
        /// </summary>
        protected MeasurePointList(ISurfaceBox surfaceBox, DrawToolType toolType)
        {
            objectType = DrawClass.Measure;
            drawToolType = toolType;
            ISurfaceBox = surfaceBox;
            if (surfaceBox != null)
            {
                string[] pxPerUnit = surfaceBox.GetPxPerUnit();
                measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), pxPerUnit[0]);
                unitString = pxPerUnit[1];
                unit = pxPerUnit[2];
                surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);
            }
            Initialize();
        }

        protected abstract int LineColor { get; }
        protected abstract int LineWidth { get; }
        protected abstract int LineStyle { get; }
        protected abstract int TextColor { get; }
        protected abstract string FontName { get; }
        protected abstract int FontSize { get; }

        /// <summary>True when the outline closes back to the first point.</summary>
        protected virtual bool Closed => false;

        /// <summary>The text drawn next to the shape.</summary>
        protected abstract string GetMeasureText();

        public void setNextPoint(Point point)
        {
            pointArray.Add(point);
        }

        public override int HandleCount => pointArray.Count;

        public override PointF GetHandle(int handleNumber)
        {
            if (pointArray.Count == 0)
                return PointF.Empty;
            handleNumber = Math.Max(1, Math.Min(pointArray.Count, handleNumber));
            return pointArray[handleNumber - 1];
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (pointArray.Count == 0)
                return;
            handleNumber = Math.Max(1, Math.Min(pointArray.Count, handleNumber));
            pointArray[handleNumber - 1] = point;
        }

        public override void Move(int deltaX, int deltaY)
        {
            int dx = ISurfaceBox != null ? ISurfaceBox.UnscaleScalar(deltaX) : deltaX;
            int dy = ISurfaceBox != null ? ISurfaceBox.UnscaleScalar(deltaY) : deltaY;
            for (int i = 0; i < pointArray.Count; i++)
            {
                pointArray[i] = new PointF(pointArray[i].X + dx, pointArray[i].Y + dy);
            }
        }

        public override List<PointF> GetPoints()
        {
            return pointArray;
        }

        public override RectangleF GetBoundingBox()
        {
            if (pointArray.Count == 0)
                return RectangleF.Empty;

            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (PointF p in pointArray)
            {
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
            }

            return RectangleF.FromLTRB(minX, minY, maxX, maxY);
        }

        public override RectangleF Rectangle
        {
            get => GetBoundingBox();
            set => rectangle = value;
        }

        /// <summary>The body is hit within a few pixels of any side.</summary>
        protected override bool PointInObject(Point point)
        {
            int sides = Closed ? pointArray.Count : pointArray.Count - 1;
            for (int i = 0; i < sides; i++)
            {
                PointF a = pointArray[i];
                PointF b = pointArray[(i + 1) % pointArray.Count];
                if (PaintDotNet.Annotation.Label.DrawLine.DistanceToSegment(point, a, b) <= 4)
                    return true;
            }

            return false;
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            return GetBoundingBox().IntersectsWith(rectangle);
        }

        public override void Draw(Graphics g)
        {
            if (pointArray.Count < 2)
                return;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(Color.FromArgb(LineColor), Math.Max(1, LineWidth)))
            {
                pen.DashStyle = (DashStyle)LineStyle;
                if (Closed && pointArray.Count > 2)
                    g.DrawPolygon(pen, pointArray.ToArray());
                else
                    g.DrawLines(pen, pointArray.ToArray());
            }

            string text = GetMeasureText();
            if (!string.IsNullOrEmpty(text))
            {
                using Font font = new Font(string.IsNullOrEmpty(FontName) ? FontFamily.GenericSansSerif.Name : FontName, FontSize > 0 ? FontSize : 9);
                using SolidBrush brush = new SolidBrush(Color.FromArgb(TextColor));
                g.DrawString(text, font, brush, pointArray[pointArray.Count - 1]);
            }
        }

        /// <summary>Rounds to the current number of decimal places, as text.</summary>
        protected static string Format(double value)
        {
            return Math.Round(value, decimalPlaces).ToString("F" + decimalPlaces.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
        }

        /// <summary>Sets or adds one entry of the data dictionary.</summary>
        protected void SetData(MeasureAttributes key, object value)
        {
            data[key] = value;
        }

        /// <summary>Fills the entries every measurement has: method, unit names and start point.</summary>
        protected void SetCommonData()
        {
            SetData(MeasureAttributes.MeasureMethod, PdnResources.GetString("Menu.MeasureAction." + drawToolType.ToString() + ".Text"));
            SetData(MeasureAttributes.MeasureUnitCN, unitString);
            SetData(MeasureAttributes.MeasureUnitEN, unit);
            if (pointArray.Count > 0)
            {
                SetData(MeasureAttributes.PixelStartX, Math.Round((double)pointArray[0].X, decimalPlaces));
                SetData(MeasureAttributes.PixelStartY, Math.Round((double)pointArray[0].Y, decimalPlaces));
                SetData(MeasureAttributes.PhysicalStartX, Format(pointArray[0].X * unitLength));
                SetData(MeasureAttributes.PhysicalStartY, Format(pointArray[0].Y * unitLength));
            }
        }

        protected T ClonePoints<T>(T clone, ISurfaceBox surfaceBox) where T : MeasurePointList
        {
            clone.ISurfaceBox = surfaceBox;
            clone.pointArray = new List<PointF>(pointArray);
            clone.data = new Dictionary<System.Enum, object>(data);
            clone.pointChange = pointChange;
            clone.mouseUpPointChange = mouseUpPointChange;
            clone.unitLength = unitLength;
            clone.measurementUnit = measurementUnit;
            FillDrawObjectFields(clone);
            return clone;
        }

        /// <summary>Length of the open polyline through the points, in pixels.</summary>
        protected double PolylineLength()
        {
            double length = 0;
            for (int i = 1; i < pointArray.Count; i++)
            {
                double dx = pointArray[i].X - pointArray[i - 1].X;
                double dy = pointArray[i].Y - pointArray[i - 1].Y;
                length += Math.Sqrt(dx * dx + dy * dy);
            }

            return length;
        }
    }
}
