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

        /// <summary>
        /// The measurement's style model. Every measuring style carries font, fontSize,
        /// textColor, lineColor, lineWidth and lineStyle; they are read by name, and the object's
        /// own colour and width stand in when there is no style.
        /// </summary>
        protected ParentStyleModel styleModel;

        private T StyleValue<T>(string name, T fallback)
        {
            if (styleModel == null)
                return fallback;
            System.Reflection.PropertyInfo property = styleModel.GetType().GetProperty(name);
            return property != null && property.GetValue(styleModel) is T value ? value : fallback;
        }

        protected int LineColor => StyleValue("lineColor", Color.ToArgb());
        protected int LineWidth => StyleValue("lineWidth", PenWidth);
        protected int LineStyle => StyleValue("lineStyle", 0);
        protected int TextColor => StyleValue("textColor", Color.ToArgb());
        protected string FontName => StyleValue<string>("font", null);
        protected int FontSize => StyleValue("fontSize", 0);

        public override ParentStyleModel GetStyle()
        {
            return styleModel;
        }

        /// <summary>True when the outline closes back to the first point.</summary>
        protected virtual bool Closed => false;

        /// <summary>The text drawn next to the shape.</summary>
        protected abstract string GetMeasureText();

        public void setNextPoint(Point point)
        {
            pointArray.Add(point);
        }

        public void setNextPoint(PointF point)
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

        protected static double Distance(PointF a, PointF b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>Distance from p to the infinite line through a and b (to a when they coincide).</summary>
        protected static double PointToLineDistance(PointF p, PointF a, PointF b)
        {
            double length = Distance(a, b);
            if (length == 0)
                return Distance(p, a);
            return Math.Abs((b.X - a.X) * (double)(a.Y - p.Y) - (a.X - p.X) * (double)(b.Y - a.Y)) / length;
        }

        /// <summary>Area of the polygon through the points (shoelace formula), in pixels².</summary>
        protected double PolygonArea()
        {
            double sum = 0;
            int n = pointArray.Count;
            for (int i = 0; i < n; i++)
            {
                PointF a = pointArray[i];
                PointF b = pointArray[(i + 1) % n];
                sum += (double)a.X * b.Y - (double)b.X * a.Y;
            }

            return Math.Abs(sum) / 2.0;
        }

        /// <summary>Centre and radius of the circle through the first three points; false when they are on one line.</summary>
        protected static bool TryGetCircle(List<PointF> pointArray, out double cx, out double cy, out double radius)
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

        /// <summary>The counter-clockwise angle, in radians from 0 to 2π, from one direction to another.</summary>
        protected static double Sweep(double from, double to)
        {
            double sweep = to - from;
            while (sweep < 0)
                sweep += 2 * Math.PI;
            return sweep;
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
