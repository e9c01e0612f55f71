/*
 * Keeps a square annotation in the inherited rectangle, styled by an analysis style model that
 * supplies line colour, width, dash and fill. Eight handles sit on the corners and edge midpoints.
 * MoveHandleTo recomputes the edges a handle controls, and SetRectangle then makes both sides one
 * length. Hit tests use the stored rectangle, and SaveToStream and LoadFromStream keep it under a
 * key built from the order number.
 */
using PaintDotNet.Base.SettingModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// A square marker drawn in the analysis style. It starts with the style's size around
    /// centerPoint and is drawn from its rectangle.
    /// </summary>
    public class DrawSquareA : DrawObject
    {
        /// <summary>
        /// Prefix of the serialization key; the order number is appended, giving keys such as
        /// Rect3.
        /// </summary>
        private const string entryRectangle = "Rect";

        public LabelStyleModel.DrawAnalysisModel labelCircleStyleModel;
        /// <summary>
        /// Set only by the constructor that takes a style model.
        /// </summary>
        private Point centerPoint;

        /// <summary>
        /// centerPoint keeps its default (0,0) here. Draw positions the square from the rectangle
        /// passed in.
        /// </summary>
        public DrawSquareA(ISurfaceBox surfaceBox,
                          int x, int y, int width, int height)
            : base()
        {
            objectType = Enum.DrawClass.Label;
            drawToolType = Enum.DrawToolType.DrawSquareA;
            // Style comes from the surface's analysis style. ISurfaceBox is not stored, so the
            // Clone overloads assign it.
            labelCircleStyleModel = surfaceBox.AnalysisStyleModel;
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
            Initialize();
        }

        /// <summary>
        /// Centers a square of the given style's size on (x, y). A size of 8 at (20,30) gives the
        /// rectangle (16,26,8,8).
        /// </summary>
        public DrawSquareA(ISurfaceBox surfaceBox, int x, int y, int width, int height, LabelStyleModel.DrawAnalysisModel model)
        {
            objectType = Enum.DrawClass.Label;
            drawToolType = Enum.DrawToolType.DrawSquareA;

            centerPoint = new Point(x, y);

            labelCircleStyleModel = model;
            rectangle.X = x - labelCircleStyleModel.size / 2;
            rectangle.Y = y - labelCircleStyleModel.size / 2;
            rectangle.Width = labelCircleStyleModel.size;
            rectangle.Height = labelCircleStyleModel.size;
            Initialize();
        }

        public override DrawObject Clone()
        {
            // The rectangle and the style are taken from this shape; centerPoint is not copied.
            DrawSquareA drawRectangle = new DrawSquareA(ISurfaceBox, 0, 0, 1, 0);
            drawRectangle.objectType = Enum.DrawClass.Other;
            drawRectangle.drawToolType = Enum.DrawToolType.DrawSquareA;
            drawRectangle.ISurfaceBox = ISurfaceBox;
            // Replaces the placeholder (0,0,1,0) rectangle the constructor set.
            drawRectangle.rectangle = rectangle;
            drawRectangle.labelCircleStyleModel = labelCircleStyleModel;
            FillDrawObjectFields(drawRectangle);
            return drawRectangle;
        }

        /// <summary>
        /// Like Clone(), but bound to surfaceBox. The style still comes from this shape, replacing
        /// the one the constructor read from surfaceBox.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawSquareA drawRectangle = new DrawSquareA(surfaceBox, 0, 0, 1, 0);
            drawRectangle.objectType = Enum.DrawClass.Other;
            drawRectangle.drawToolType = Enum.DrawToolType.DrawSquareA;
            drawRectangle.ISurfaceBox = surfaceBox;
            drawRectangle.rectangle = rectangle;

            drawRectangle.labelCircleStyleModel = labelCircleStyleModel;
            FillDrawObjectFields(drawRectangle);
            return drawRectangle;
        }

        /// <summary>
        /// The pen starts at PenWidth but is then given the style's line width, which is the width
        /// drawn.
        /// </summary>
        public override void Draw(Graphics g)
        {
            Color lineColor = Color.FromArgb(labelCircleStyleModel.lineColor);
            Pen pen = new Pen(lineColor, PenWidth);

            int lineWidth = labelCircleStyleModel.lineWidth;
            pen.DashStyle = (DashStyle)labelCircleStyleModel.lineStyle;
            pen.Width = lineWidth;

            Color fillColor = Color.FromArgb(labelCircleStyleModel.fillColor);
            System.Drawing.SolidBrush bgBrush = new System.Drawing.SolidBrush(fillColor);

            // The square is drawn from the rectangle, so moving or resizing it changes what
            // appears. For example, the rectangle (45,45,10,10) gives a square from (45,45) with
            // side 10.
            float left = rectangle.Left;
            float top = rectangle.Top;
            float right = rectangle.Right;
            float bot = rectangle.Bottom;
            // The swaps keep left ≤ right and top ≤ bottom if a side is negative. The side then
            // takes the smaller of the two spans.
            if (right < left)
            {
                float t = right;
                right = left;
                left = t;
            }
            if (bot < top)
            {
                float t = bot;
                bot = top;
                top = t;
            }
            // With left 45, right 57, top 45 and bottom 55, the spans are 12 and 10, so a 10 by 10
            // square is drawn from (45,45).
            float size = (right - left < bot - top) ? right - left : bot - top;
            /* Fill the area */
            if (labelCircleStyleModel.fillType == 1)
            {
                // Only fill type 1 fills. The fill is painted before the outline, so the border
                // stays on top.
                g.FillRectangle(bgBrush, new RectangleF(left, top, size, size));
            }

            g.DrawRectangle(pen, left, top, size, size);

            bgBrush.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Forces a square. Handles 2 and 6 (top and bottom middle) take the side from the height;
        /// all others take it from the width. From (0,0,10,10), dragging handle 1 to (3,5) gives
        /// width 7 and height 5, so the result is (3,5,7,7) and the bottom edge moves to 12.
        /// </summary>
        protected void SetRectangle(float x, float y, float width, float height, int handleNumber)
        {
            rectangle.X = x;
            rectangle.Y = y;
            if (handleNumber == 2 || handleNumber == 6)
            {
                rectangle.Width = height;
                rectangle.Height = height;
            }
            else
            {
                rectangle.Width = width;
                rectangle.Height = width;
            }
        }

        /// <summary>
        /// Fixed at eight: four corners and four edge midpoints.
        /// </summary>
        public override int HandleCount
        {
            get { return 8; }
        }

        /// <summary>
        /// Handles run clockwise from the top-left corner. Odd numbers are corners, and even
        /// numbers are edge midpoints: 2 top, 4 right, 6 bottom, 8 left. Any other number falls
        /// back to the top-left corner.
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            float x, y;
            float xCenter = rectangle.X + (float)rectangle.Width / 2;
            float yCenter = rectangle.Y + (float)rectangle.Height / 2;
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

        /// <summary>
        /// Handles are tried only while selected and before the body. Returns the handle number, 0
        /// inside the rectangle, or -1.
        /// </summary>
        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; ++i)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
            }
            if (PointInObject(point))
                return 0;
            return -1;
        }

        /// <summary>
        /// The whole rectangle counts, filled or not. That includes any strip outside the drawn
        /// square when the rectangle's sides differ.
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            return rectangle.Contains(point);
        }

        /// <summary>
        /// Each cursor matches the direction its handle resizes in: diagonal at corners, vertical
        /// at 2 and 6, horizontal at 4 and 8. Any other number gets the default cursor.
        /// </summary>
        public override Cursor GetHandleCursor(int handleNumber)
        {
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

        /// <summary>
        /// Starts from the current edges and moves only those the handle controls; SetRectangle
        /// then squares the result. Dragging handle 4 of (0,0,10,10) to x 14 gives width 14, so the
        /// square becomes 14 by 14 with its top-left fixed.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            float left = Rectangle.Left; float top = Rectangle.Top;//Left, Top of source rectangle
            float right = Rectangle.Right; float bottom = Rectangle.Bottom;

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

            SetRectangle(left, top, right - left, bottom - top, handleNumber);
        }

        /// <summary>
        /// The parameter hides the rectangle field, so the test compares the Rectangle property
        /// with the given rectangle.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            return Rectangle.IntersectsWith(rectangle);
        }

        /// <summary>
        /// Shifts the rectangle by the deltas after UnscaleScalar; size and centerPoint stay as
        /// they are.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            int dx = ISurfaceBox.UnscaleScalar(deltaX);
            int dy = ISurfaceBox.UnscaleScalar(deltaY);

            rectangle.X += dx;
            rectangle.Y += dy;
        }

        /// <summary>
        /// Adds the rectangle's four values to the base trace output, formatted with the invariant
        /// culture.
        /// </summary>
        public override void Dump()
        {
            base.Dump();
            Trace.WriteLine("rectangle.X = " + rectangle.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Trace.WriteLine("rectangle.Y = " + rectangle.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Trace.WriteLine("rectangle.Width = " + rectangle.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Trace.WriteLine("rectangle.Height = " + rectangle.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Turns a negative width or height into a positive one by swapping edges. (10,10,-4,6) has
        /// x edges 10 and 6, so it becomes (6,10,4,6).
        /// </summary>
        public override void Normalize()
        {
            rectangle = GetNormalizedRectangle(rectangle);
        }

        /// <summary>
        /// The rectangle is written under Rect plus the order number, before the base fields.
        /// LoadFromStream finds it only with the same order number.
        /// </summary>
        public override void SaveToStream(SerializationInfo info, int orderNumber)
        {
            info.AddValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), rectangle);
            base.SaveToStream(info, orderNumber);
        }

        /// <summary>
        /// Reads the value SaveToStream wrote under the same key and casts it to Rectangle, then
        /// lets the base read its own fields.
        /// </summary>
        public override void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            rectangle = (Rectangle)info.GetValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", entryRectangle, orderNumber), typeof(Rectangle));
            base.LoadFromStream(info, orderNumber);
        }

        /// <summary>
        /// Swaps each coordinate pair so the first is the smaller. Whichever corners are passed,
        /// the rectangle has non-negative width and height.
        /// </summary>
        public static Rectangle GetNormalizedRectangle(Int32 x1, Int32 y1,
                                                     Int32 x2, Int32 y2)
        {
            if (x2 < x1)
            {
                Int32 t = x2;
                x2 = x1;
                x1 = t;
            }
            if (y2 < y1)
            {
                Int32 t = y2;
                y2 = y1;
                y1 = t;
            }
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        public static Rectangle GetNormalizedRectangle(Point p1, Point p2)
        {
            return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Converts position-and-size form into two corners and normalizes them; the result covers
        /// the same area.
        /// </summary>
        public static Rectangle GetNormalizedRectangle(Rectangle r)
        {
            return GetNormalizedRectangle(r.X, r.Y, r.X + r.Width,
                                           r.Y + r.Height);
        }

        /// <summary>
        /// Returned as stored, with no normalizing, so a rectangle with a negative side gives a box
        /// with a negative side.
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        /// <summary>
        /// Returns a new list each call, holding the rectangle's centre first and then its
        /// bottom-right corner.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            List<PointF> ret = new List<PointF>();
            ret.Add(new PointF(rectangle.X + rectangle.Width / 2f, rectangle.Y + rectangle.Height / 2f));
            ret.Add(new PointF(rectangle.Right, rectangle.Bottom));
            return ret;
        }

        public override ParentStyleModel GetStyle()
        {
            return labelCircleStyleModel;
        }
    }
}
