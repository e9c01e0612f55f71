/*
 * Represents a rounded-rectangle label annotation as a float rectangle plus a style model, and
 * draws it as a GDI+ path whose corner radius is a percentage of the shorter side. One constructor
 * builds the rectangle from a position and size, the other from two corner points, the same two
 * points GetPoints returns. Editing uses eight resize handles: GetHandle places them, HitTest
 * finds the one under the cursor, GetHandleCursor picks its cursor and MoveHandleTo rewrites the
 * edges it controls, which can leave a negative width or height until Normalize reorders them.
 * SaveToStream and LoadFromStream store the rectangle under a key tied to the object's order
 * number.
 */
namespace PaintDotNet.Annotation.Label
{
    using PaintDotNet.Base.SettingModel;
    using static PaintDotNet.Base.SettingModel.LabelStyleModel;
    using PaintDotNet.SystemLayer;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using PaintDotNet.Annotation.Enum;

    public class DrawRoundRectangle : DrawObject
    {
        /// <summary>
        /// Key prefix for the serialized rectangle; the order number is appended, so object 3 uses
        /// "Rect3".
        /// </summary>
        private const string entryRectangle = "Rect";
        /// <summary>
        /// Corner radius in pixels; Draw recomputes it on every call, so the starting 10 lasts only
        /// until the first draw.
        /// </summary>
        private int radius = 10;

        /// <summary>
        /// Style source for Draw: line color, width and dash style, fill color, and roundAngle, the
        /// corner rounding as a percentage.
        /// </summary>
        public RoundedRectangle labelRoundedRectStyleModel;

        /// <summary>
        /// Takes the style from the surface box's current label style settings before Initialize
        /// runs.
        /// </summary>
        public DrawRoundRectangle(ISurfaceBox surfaceBox, int x, int y, int width, int height)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawRoundRectangle;
            labelRoundedRectStyleModel = surfaceBox.GetLabelStyleModel().roundedRectangle;
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
            Initialize();

        }
        /// <summary>
        /// A second point left of or above the first gives a negative width or height. The style
        /// model is cast to RoundedRectangle, so it must be one, and Initialize is not called here.
        /// </summary>
        public DrawRoundRectangle(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawRoundRectangle;
            this.ISurfaceBox = surfaceBox;
            labelRoundedRectStyleModel = (RoundedRectangle)parentStyleModel;

            rectangle.X = points[0].X;
            rectangle.Y = points[0].Y;
            rectangle.Width = points[1].X - points[0].X;
            rectangle.Height = points[1].Y - points[0].Y;
        }

        public override DrawObject Clone()
        {
            // The 0,0,1,0 rectangle only satisfies the constructor; the fields below overwrite
            // what it set, and FillDrawObjectFields then receives the clone.
            DrawRoundRectangle clone = new DrawRoundRectangle(ISurfaceBox, 0, 0, 1, 0);
            clone.objectType = DrawClass.Label;
            clone.drawToolType = DrawToolType.DrawRoundRectangle;
            clone.ISurfaceBox = ISurfaceBox;
            clone.rectangle = this.rectangle;
            clone.labelRoundedRectStyleModel = labelRoundedRectStyleModel;
            FillDrawObjectFields(clone);
            return clone;
        }

        /// <summary>
        /// Same as Clone() but binds the copy to another surface box, both for the style read in
        /// the constructor and for the scaling used later in Move.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawRoundRectangle clone = new DrawRoundRectangle(surfaceBox, 0, 0, 1, 0);
            clone.objectType = DrawClass.Label;
            clone.drawToolType = DrawToolType.DrawRoundRectangle;
            clone.ISurfaceBox = surfaceBox;
            clone.rectangle = this.rectangle;
            clone.labelRoundedRectStyleModel = labelRoundedRectStyleModel;
            FillDrawObjectFields(clone);
            return clone;
        }

        public override void Draw(Graphics g)
        {
            // The pen is made with PenWidth, but a few lines later its width is replaced by the
            // style's lineWidth, so the style wins.
            Color lineColorTmp = Color.FromArgb(labelRoundedRectStyleModel.lineColor);
            Pen myPenTmp = new Pen(lineColorTmp, PenWidth);

            int lineWidth = labelRoundedRectStyleModel.lineWidth;
            // lineStyle is cast straight to DashStyle, so its numbering must follow DashStyle's
            // values.
            myPenTmp.DashStyle = (System.Drawing.Drawing2D.DashStyle)labelRoundedRectStyleModel.lineStyle;
            myPenTmp.Width = lineWidth;
            Color fillColorTmp = Color.FromArgb(labelRoundedRectStyleModel.fillColor);

            SolidBrush myBrush = new SolidBrush(fillColorTmp);

            // Drawing uses a normalized copy, so a rectangle left with negative size by handle
            // dragging still draws; the stored rectangle is not changed.
            Rectangle rect = DrawObject.GetNormalizedRectangle(Rectangle);

            // The radius is roundAngle percent of the shorter side, rounded up. Example: a 200 by
            // 80 box with roundAngle 25 gives ceil(80 × 0.25) = 20; roundAngle 100 gives 80, which
            // the next step cuts to 40.
            if (rect.Width > rect.Height)
                radius = Convert.ToInt32(Math.Ceiling(rect.Height * (labelRoundedRectStyleModel.roundAngle / new decimal(100))));
            else
                radius = Convert.ToInt32(Math.Ceiling(rect.Width * (labelRoundedRectStyleModel.roundAngle / new decimal(100))));

            // Arcs wider than the box would overlap, so the radius is kept within half the shorter side.
            radius = Math.Min(radius, Math.Min(rect.Width, rect.Height) / 2);

            // A zero radius would give zero-size arc rectangles, so at least 1 is used; this
            // happens with roundAngle 0 or a shorter side under 2 pixels.
            if (0 == radius)
                radius = 1;

            // The path is built inside the normalized rectangle, so the drawn shape matches the
            // stored rectangle.
            Rectangle roundRect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);

            GraphicsPath rectPath = new GraphicsPath();

            // The figure runs clockwise on screen: top-left arc from 180°, top edge, top-right arc
            // from 270°, right edge, bottom-right arc from 0°, bottom edge, bottom-left arc from
            // 90°, left edge, then closed. Each arc box is 2·radius square in its corner, so the
            // arc ends meet the edges radius away from the corners.
            rectPath.StartFigure();
            rectPath.AddArc(new Rectangle(new Point(roundRect.X, roundRect.Y), new Size(2 * radius, 2 * radius)), 180, 90);
            rectPath.AddLine(new Point(roundRect.X + radius, roundRect.Y), new Point(roundRect.Right - radius, roundRect.Y));
            rectPath.AddArc(new Rectangle(new Point(roundRect.Right - 2 * radius, roundRect.Y), new Size(2 * radius, 2 * radius)), 270, 90);
            rectPath.AddLine(new Point(roundRect.Right, roundRect.Y + radius), new Point(roundRect.Right, roundRect.Bottom - radius));
            rectPath.AddArc(new Rectangle(new Point(roundRect.Right - 2 * radius, roundRect.Bottom - 2 * radius), new Size(2 * radius, 2 * radius)), 0, 90);
            rectPath.AddLine(new Point(roundRect.Right - radius, roundRect.Bottom), new Point(roundRect.X + radius, roundRect.Bottom));
            rectPath.AddArc(new Rectangle(new Point(roundRect.X, roundRect.Bottom - 2 * radius), new Size(2 * radius, 2 * radius)), 90, 90);
            rectPath.AddLine(new Point(roundRect.X, roundRect.Bottom - radius), new Point(roundRect.X, roundRect.Y + radius));
            rectPath.CloseFigure();

            // The fill is painted after the outline, so it covers the inner half of the stroke.
            g.DrawPath(myPenTmp, rectPath);
            g.FillPath(myBrush, rectPath);
        }

        /// <summary>
        /// Width and height are stored as given, negative values included.
        /// </summary>
        protected void SetRectangle(float x, float y, float width, float height)
        {
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
        }

        public override int HandleCount
        {
            get
            {
                return 8;
            }
        }

        /// <summary>
        /// Handles run clockwise from the top-left: 1 top-left, 2 top middle, 3 top-right, 4 right
        /// middle, 5 bottom-right, 6 bottom middle, 7 bottom-left, 8 left middle. For X 10, Y 20,
        /// width 100, height 40, handle 4 is at (110, 40). Any other number falls back to the
        /// top-left corner.
        /// </summary>
        public override System.Drawing.PointF GetHandle(int handleNumber)
        {
            float x, y;
            float xCenter = rectangle.X + rectangle.Width / 2;
            float yCenter = rectangle.Y + rectangle.Height / 2;
            x = rectangle.X;
            y = rectangle.Y;

            switch (handleNumber)
            {

                case 1:
                    x = rectangle.X;
                    y = rectangle.Y;
                    break;
                case 2:
                    x = xCenter;
                    y = rectangle.Y;
                    break;
                case 3:
                    x = rectangle.Right;
                    y = rectangle.Y;
                    break;
                case 4:
                    x = rectangle.Right;
                    y = yCenter;
                    break;
                case 5:
                    x = rectangle.Right;
                    y = rectangle.Bottom;
                    break;
                case 6:
                    x = xCenter;
                    y = rectangle.Bottom;
                    break;
                case 7:
                    x = rectangle.X;
                    y = rectangle.Bottom;
                    break;
                case 8:
                    x = rectangle.X;
                    y = yCenter;
                    break;
            }
            return new PointF(x, y);
        }

        public override int HitTest(System.Drawing.Point point)
        {
            // Handles are tested first and only while selected, so a handle wins over the body;
            // the result is 1 to 8 for a handle, 0 for the body and -1 for a miss.
            if (this.Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
            }
            if (PointInObject(point))
                return 0;

            return -1;
        }

        protected override bool PointInObject(Point point)
        {
            return this.rectangle.Contains(point);
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Opposite handles share a cursor: corners get diagonal arrows, edge midpoints a
            // vertical or horizontal one; unknown numbers get the default cursor.
            switch (handleNumber)
            {
                case 1:
                    return Cursors.SizeNWSE;
                case 2:
                    return Cursors.SizeNS;
                case 3:
                    return Cursors.SizeNESW;
                case 4:
                    return Cursors.SizeWE;
                case 5:
                    return Cursors.SizeNWSE;
                case 6:
                    return Cursors.SizeNS;
                case 7:
                    return Cursors.SizeNESW;
                case 8:
                    return Cursors.SizeWE;
                default:
                    return Cursors.Default;
            }
        }

        public override void MoveHandleTo(System.Drawing.Point point, int handleNumber)
        {
            // Each handle replaces only the edges it touches. Dragging past the opposite edge
            // gives a negative size: with left 10 and right 110, moving handle 8 to x 150 gives
            // width −40 until Normalize runs. The point is used without unscaling, unlike Move's
            // deltas.
            float left = this.Rectangle.Left;
            float top = this.Rectangle.Top;
            float right = this.Rectangle.Right;
            float bottom = this.Rectangle.Bottom;
            switch (handleNumber)
            {
                case 1:
                    left = point.X;
                    top = point.Y;
                    break;
                case 2:
                    top = point.Y;
                    break;
                case 3:
                    right = point.X;
                    top = point.Y;
                    break;
                case 4:
                    right = point.X;
                    break;
                case 5:
                    right = point.X;
                    bottom = point.Y;
                    break;
                case 6:
                    bottom = point.Y;
                    break;
                case 7:
                    left = point.X;
                    bottom = point.Y;
                    break;
                case 8:
                    left = point.X;
                    break;
            }
            SetRectangle(left, top, right - left, bottom - top);
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            // The parameter hides the rectangle field, so the object's own bounds are read through
            // the Rectangle property.
            return this.Rectangle.IntersectsWith(rectangle);
        }

        public override void Move(int deltaX, int deltaY)
        {
            // Deltas pass through UnscaleScalar before being added, so the rectangle moves by the
            // surface box's unscaled amount, not the raw delta.
            int scaledDeltaX = ISurfaceBox.UnscaleScalar(deltaX);
            int scaledDeltaY = ISurfaceBox.UnscaleScalar(deltaY);
            this.rectangle.X += scaledDeltaX;
            this.rectangle.Y += scaledDeltaY;
        }

        public override void Dump()
        {
            base.Dump();
            System.Diagnostics.Trace.WriteLine("rectangle.X = " + rectangle.X.ToString(CultureInfo.InvariantCulture));
            System.Diagnostics.Trace.WriteLine("rectangle.Y = " + rectangle.Y.ToString(CultureInfo.InvariantCulture));
            System.Diagnostics.Trace.WriteLine("rectangle.Width = " + rectangle.Width.ToString(CultureInfo.InvariantCulture));
            System.Diagnostics.Trace.WriteLine("rectangle.Height = " + rectangle.Height.ToString(CultureInfo.InvariantCulture));
        }

        public override void Normalize()
        {
            // PointInObject and GetBoundingBox read the stored rectangle directly, so they see the
            // reordered values only after this runs.
            rectangle = DrawObject.GetNormalizedRectangle(this.rectangle);
        }

        public override void SaveToStream(SerializationInfo info, int orderNumber)
        {
            // The key is "Rect" plus the order number, and LoadFromStream must get the same number
            // to find it; the rectangle comes before the base fields on both write and read.
            info.AddValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", new object[] { entryRectangle, orderNumber }), this.rectangle);
            base.SaveToStream(info, orderNumber);
        }

        public override void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            this.rectangle = (RectangleF)info.GetValue(string.Format(CultureInfo.InvariantCulture, "{0}{1}", new object[] { entryRectangle, orderNumber }), typeof(RectangleF));
            base.LoadFromStream(info, orderNumber);
        }

        /// <summary>
        /// Swaps coordinates so the first corner is the top-left. Example: (50, 40) and (10, 10)
        /// give X 10, Y 10, width 40, height 30.
        /// </summary>
        public static Rectangle GetNormalizedRectangle(int x1, int y1, int x2, int y2)
        {
            if (x2 < x1)
            {
                int tmp = x2;
                x2 = x1;
                x1 = tmp;
            }
            if (y2 < y1)
            {
                int tmp = y2;
                y2 = y1;
                y1 = tmp;
            }
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        public static Rectangle GetNormalizedRectangle(Point p1, Point p2)
        {
            return DrawRoundRectangle.GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }


        /// <summary>
        /// A negative size is turned into corner points and reordered: X 50 with width −40 gives X
        /// 10 with width 40. Draw calls DrawObject's version, not this one.
        /// </summary>
        public static Rectangle GetNormalizedRectangle(Rectangle r)
        {
            return DrawRoundRectangle.GetNormalizedRectangle(r.X, r.Y, r.X + r.Width, r.Y + r.Height);
        }

        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        public override List<PointF> GetPoints()
        {
            // Top-left then bottom-right, the two-point form the point-list constructor reads
            // back.
            List<System.Drawing.PointF> points = new List<PointF>();
            points.Add(new PointF(rectangle.X, rectangle.Y));
            points.Add(new PointF(rectangle.Right, rectangle.Bottom));
            return points;
        }

        public override ParentStyleModel GetStyle()
        {
            return labelRoundedRectStyleModel;
        }
    }
}
