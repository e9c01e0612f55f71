/*
 * Builds a polygon one vertex at a time as an interaction shape. The constructor stores the first
 * vertex and the rectangle origin. AddPoint or setNextPoint add more vertices, and HandleCount
 * reports their number. Draw shows nothing until there are three vertices, then closes them into a
 * red dotted outline. MoveHandleTo and SetRectangle reshape only the stored rectangle, and
 * GetBoundingBox returns that rectangle, not the extent of the vertices.
 */
namespace PaintDotNet.Annotation.Other 
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using PaintDotNet.Annotation.Enum;

    public class DrawBinaryChoisePolygon : DrawObject
    {
        /// <summary>
        /// Vertices in insertion order, with Point values converted implicitly to PointF.
        /// </summary>
        public List<PointF> pointArray = new List<PointF>();

        public DrawBinaryChoisePolygon(ISurfaceBox surfaceBox, int x, int y)
        {
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinaryChoisePolygon;
            // Only the rectangle origin is set, so its size does not follow the vertices.
            this.pointArray.Add(new Point(x, y));
            this.startPoint.X = x;
            this.startPoint.Y = y;
            this.rectangle.X = x;
            this.rectangle.Y = y;

            this.Initialize();
        }

        public override DrawObject Clone()
        {
            return null;
        }

        public override void Draw(Graphics g)
        {
            // Fewer than three vertices returns early, since that is the least that forms a closed
            // area.
            if (this.HandleCount < 3)
            {
                return;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            Color c = Color.Red;
            Pen p;
            p = new Pen(c, this.PenWidth);
            int width = 3;
            p.DashStyle = DashStyle.Dot;
            // The pen is built with PenWidth but then set to width 3, which decides the drawn
            // stroke.
            p.Width = width;

            // Transparent
            Color c1 = Color.Transparent;
            SolidBrush b = new SolidBrush(c1);

            g.FillPolygon(b, this.pointArray.ToArray());
            // DrawPolygon adds the closing edge from the last vertex to the first.
            g.DrawPolygon(p, this.pointArray.ToArray());

            // Dispose
            p.Dispose();
            b.Dispose();
        }

        public override int HandleCount
        {
            // Each vertex is one handle.
            get { return this.pointArray.Count; }
        }

        public override RectangleF GetBoundingBox()
        {
            // Returns the rectangle only; AddPoint never updates it.
            return this.rectangle;
        }

        /// <summary>
        /// Parameters assume the user is dragging handleNumber to point.
        /// Clients should call Invalidate appropriately.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Kept as floats, so fractional edges survive. The eight handles go clockwise from 1
            // at the top-left to 8 at the left, and other values leave the edges as read.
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

            // Example: (0,0,10,10) with handle 7 dragged to (-5,20) gives left -5 and bottom 20,
            // so the result is (-5,0,15,20).
            this.SetRectangle(
                left,
                top,
                right - left,
                bottom - top);
        }

        protected void SetRectangle(float x, float y, float width, float height)
        {
            this.rectangle.X = x;
            this.rectangle.Y = y;
            this.rectangle.Width = width;
            this.rectangle.Height = height;
        }

        // Methods
        public void AddPoint(Point point)
        {
            // Appends with no duplicate check.
            this.pointArray.Add(point);
        }

        internal void setNextPoint(Point p)
        {
            AddPoint(p);
            // After this call, startPoint and endPoint hold the two ends of the newest segment.
            this.startPoint = endPoint;
            this.endPoint = p;
        }
    } //DrawBinaryChoisePolygon
} //PaintDotNet.Annotation.Other
