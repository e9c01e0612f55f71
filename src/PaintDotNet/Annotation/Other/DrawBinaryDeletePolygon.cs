/*
 * Delete interaction shape outlined as a polygon. The constructor stores the first vertex, and
 * setNextPoint appends more while tracking the last segment in startPoint and endPoint. Draw
 * outlines all vertices in red dots once there are at least three. ToolBinaryDeletePolygon creates
 * the shape on a first left click and feeds it later clicks. A press with another button passes
 * pointArray to BinaryActionDelete. The rectangle field holds the first vertex and whatever
 * MoveHandleTo writes; adding vertices does not change it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using PaintDotNet.Annotation.Enum;
using System.Xml.Serialization;
using PaintDotNet.Annotation;

namespace PaintDotNet.Annotation.Other
{
    public class DrawBinaryDeletePolygon : DrawObject
    {
        /// <summary>
        /// Vertices in click order. The field is public because the tool passes the whole outline
        /// on. Nothing here removes points, so a shape only grows.
        /// </summary>
        public List<PointF> pointArray = new List<PointF>();

        public DrawBinaryDeletePolygon(ISurfaceBox surfaceBox, int x, int y)
        {
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinaryDeletePolygon;

            // Point converts implicitly to PointF, so integer click positions are stored as
            // floats.
            pointArray.Add(new Point(x, y));

            startPoint.X = x;
            startPoint.Y = y;

            // Only the position is set here; width and height are not.
            rectangle.X = x;
            rectangle.Y = y;

            Initialize();
        }

        public override DrawObject Clone()
        {
            return null;
        }

        public override void Draw(Graphics g)
        {
            #region 对删除对象进行热编码
            // HandleCount is the vertex count, so one or two points draw nothing and three are
            // needed for a closed outline.
            if (HandleCount < 3)
            {
                return;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            Color penColor = Color.Red;
            // PenWidth only seeds the pen; the width is then set to 3, so the outline is always 3
            // wide.
            Pen p = new Pen(penColor, PenWidth);
            int myDashPenWidth = 3;
            p.DashStyle = DashStyle.Dot;
            p.Width = myDashPenWidth;

            Color myTransparentColor = Color.Transparent;
            SolidBrush b = new SolidBrush(myTransparentColor);
            g.FillPolygon(b, pointArray.ToArray());
            g.DrawPolygon(p, pointArray.ToArray());
            p.Dispose();
            b.Dispose();
            #endregion

        }

        /// <summary>
        /// Each vertex counts as a handle, so the count grows by one with every AddPoint.
        /// </summary>
        public override int HandleCount
        {
            get { return pointArray.Count; }
        }

        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        /// <summary>
        /// Same eight-handle edge update as the rectangle shapes. It moves only the rectangle field
        /// and leaves pointArray unchanged, so the drawn outline does not follow the handle.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            float left = Rectangle.Left;
            float top = Rectangle.Top;
            float right = Rectangle.Right;
            float bottom = Rectangle.Bottom;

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

        protected void SetRectangle(float x, float y, float width, float height)
        {
            rectangle.X = x;
            rectangle.Y = y;
            rectangle.Width = width;
            rectangle.Height = height;
        }


        public void AddPoint(Point point)
        {
            pointArray.Add(point);
        }


        /// <summary>
        /// After appending, startPoint takes the old endPoint and endPoint takes the new point.
        /// Example: with A from the constructor, calls with B and then C leave startPoint B and
        /// endPoint C. After two or more calls, the pair is the last two points passed here.
        /// </summary>
        internal void setNextPoint(Point p)
        {
            AddPoint(p);
            this.startPoint = this.endPoint;
            this.endPoint = p;
        }
    }
}
