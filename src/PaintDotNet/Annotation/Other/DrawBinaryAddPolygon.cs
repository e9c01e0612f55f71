/*
 * Holds a polygon being built one point at a time as an interaction shape. The constructor seeds
 * pointArray with the first vertex and sets the rectangle origin. AddPoint or setNextPoint append
 * further vertices, and HandleCount reports how many there are. Draw waits for three vertices
 * before painting a red dotted closed outline. MoveHandleTo and SetRectangle edit only the stored
 * rectangle, never the vertices, so GetBoundingBox reflects that rectangle rather than the points.
 */
namespace PaintDotNet.Annotation.Other 
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using PaintDotNet.Annotation.Enum;

    public class DrawBinaryAddPolygon : DrawObject
    {
        /// <summary>
        /// Vertices in the order they were added. Point arguments convert implicitly to PointF.
        /// </summary>
        public List<PointF> pointArray = new List<PointF>();

        public DrawBinaryAddPolygon(ISurfaceBox surfaceBox, int x, int y)
        {
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinaryAddPolygon;
            // The constructor sets only the rectangle origin, so its width and height stay at
            // their prior values until MoveHandleTo runs.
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
            // With fewer than three vertices, Draw returns without painting, since three is the
            // fewest that enclose an area.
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
            // The pen is created with PenWidth and then set to width 3, so the stroke is 3 units
            // wide whatever PenWidth holds.
            p.Width = width;

            // Transparent
            Color c1 = Color.Transparent;
            SolidBrush b = new SolidBrush(c1);

            g.FillPolygon(b, this.pointArray.ToArray());
            // DrawPolygon joins the last vertex back to the first, closing the outline.
            g.DrawPolygon(p, this.pointArray.ToArray());

            // Dispose
            p.Dispose();
            b.Dispose();
        }

        public override int HandleCount
        {
            // Each vertex counts as one handle, so this equals the number of points added.
            get { return this.pointArray.Count; }
        }

        public override RectangleF GetBoundingBox()
        {
            return this.rectangle;
        }

        /// <summary>
        /// Parameters assume the user is dragging handleNumber to point.
        /// Clients should call Invalidate appropriately.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // The edges are cast to int, which drops fractions: a Left of 10.7 becomes 10. Handles
            // follow the same eight-handle layout as the rectangle shapes, with 1 at the top-left
            // going clockwise to 8 at the left.
            int left = (int)this.Rectangle.Left;
            int top = (int)this.Rectangle.Top;
            int right = (int)this.Rectangle.Right;
            int bottom = (int)this.Rectangle.Bottom;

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

            // Example: an origin (5,5) with size 0 has right 5 and bottom 5, and dragging handle 5
            // to (25,15) gives (5,5,20,10).
            this.SetRectangle(
                left,
                top,
                right - left,
                bottom - top);
        }

        protected void SetRectangle(int x, int y, int width, int height)
        {
            this.rectangle.X = x;
            this.rectangle.Y = y;
            this.rectangle.Width = width;
            this.rectangle.Height = height;
        }

        // Methods
        public void AddPoint(Point point)
        {
            // Appends without any check for duplicates, so repeated clicks on one spot add
            // repeated vertices.
            this.pointArray.Add(point);
        }

        internal void setNextPoint(Point p)
        {
            AddPoint(p);
            // The previous endPoint becomes startPoint and p becomes endPoint, so these two fields
            // track the newest segment while pointArray keeps every vertex.
            this.startPoint = endPoint;
            this.endPoint = p;
        }
    } //DrawBinaryAddPolygon
} //PaintDotNet.Annotation.Other
