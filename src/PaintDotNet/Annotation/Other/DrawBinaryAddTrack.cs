/*
 * A freehand track being recorded as an interaction shape. The constructor seeds pointArray with
 * the starting point and sets the rectangle origin, and AddPoint or setNextPoint append points as
 * input arrives. Draw waits for two points and then strokes them in order as an open red dotted
 * path over a transparent polygon fill. MoveHandleTo and SetRectangle change only the stored
 * rectangle, never the recorded points, and that rectangle is what GetBoundingBox returns.
 */
namespace PaintDotNet.Annotation.Other 
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using PaintDotNet.Annotation.Enum;

    /// <summary>
    /// Represent a polygon object that is being created by the user.
    /// </summary>
    public class DrawBinaryAddTrack : DrawObject
    {
        /// <summary>
        /// Recorded points in arrival order, with Point arguments converted implicitly to PointF.
        /// </summary>
        public List<PointF> pointArray = new List<PointF>();

        public DrawBinaryAddTrack(ISurfaceBox surfaceBox, int x, int y)
        {
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinaryAddTrack;
            // Only the X and Y of the rectangle are set here, so the bounding box carries no
            // extent from the points.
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
            // Fewer than two points returns early, because DrawLines needs at least one segment.
            if (this.HandleCount < 2)
            {
                return;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            Color c = Color.Red;
            Pen p;
            p = new Pen(c, this.PenWidth);
            int width = 3;
            p.DashStyle = DashStyle.Dot;
            // The width given to the constructor from PenWidth is replaced by 3, so the stroke is
            // always 3 units wide.
            p.Width = width;

            // Transparent
            Color c1 = Color.Transparent;
            SolidBrush b = new SolidBrush(c1);

            g.FillPolygon(b, this.pointArray.ToArray());
            // DrawLines leaves the path open, with no segment from the last point back to the
            // first, unlike the polygon shapes that use DrawPolygon.
            g.DrawLines(p, this.pointArray.ToArray());

            // Dispose
            p.Dispose();
            b.Dispose();
        }

        public override int HandleCount
        {
            // One handle per recorded point.
            get { return this.pointArray.Count; }
        }

        public override RectangleF GetBoundingBox()
        {
            // Reflects only the rectangle, which AddPoint does not grow as the track extends.
            return this.rectangle;
        }

        /// <summary>
        /// Parameters assume the user is dragging handleNumber to point.
        /// Clients should call Invalidate appropriately.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // The edges stay floats here, unlike the int version in the add-polygon shape. The
            // eight handles run clockwise from 1 at the top-left to 8 at the left, and other
            // numbers keep all four edges.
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

            // Example: rectangle (10,10,0,0) with handle 3 dragged to (40,0) gives right 40 and
            // top 0, so the result is (10,0,30,10).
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
            // Appends unconditionally, so a long drag produces as many points as calls.
            this.pointArray.Add(point);
        }

        internal void setNextPoint(Point p)
        {
            AddPoint(p);
            // Shifts the segment ends: the old endPoint becomes startPoint and p becomes endPoint.
            this.startPoint = endPoint;
            this.endPoint = p;
        }
    } //DrawBinaryAddTrack
} //PaintDotNet.Annotation.Other
