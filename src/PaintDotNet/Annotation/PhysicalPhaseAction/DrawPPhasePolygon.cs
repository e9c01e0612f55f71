/*
 * Holds a blue, two-pixel polygon outline for phase extraction, built one vertex at a time through
 * setNextPoint while the polygon tool is in use. Draw renders it only from three vertices on,
 * since HandleCount equals the vertex count. Its bounding box is the rectangle field, which the
 * constructor places at the first vertex with zero size and which only MoveHandleTo changes, so it
 * does not follow later vertices.
 */
using System.Collections.Generic;
using PaintDotNet.Annotation.Action;
using System.Drawing;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.PhysicalPhaseAction;
namespace PaintDotNet.Annotation.PhysicalPhaseAction
{
    public class DrawPPhasePolygon : DrawObject
    {
        public List<PointF> pointArray;
        private Pen pen = new Pen(Color.Blue, 2f);
        public DrawPPhasePolygon(ISurfaceBox surfaceBox, int x, int y)
        {
            this.pointArray = new List<PointF>();
            this.objectType = DrawClass.PhaseExtraction;
            this.drawToolType = DrawToolType.PPhasePolygon;
            this.pointArray.Add(new Point(x, y));
            base.startPoint.X = x;
            base.startPoint.Y = y;
            this.rectangle.X = x;
            this.rectangle.Y = y;
        }
        public override void Draw(Graphics g)
        {
            if (this.HandleCount >= 3)
            {

                g.DrawPolygon(pen, this.pointArray.ToArray());
            }
        }

        /// <summary>
        /// Handles go round the rectangle from the top-left: 1 top-left, 2 top, 3 top-right, 4
        /// right, 5 bottom-right, 6 bottom, 7 bottom-left, 8 left. Each replaces only its own
        /// edges, other numbers leave the rectangle unchanged, and the vertices in pointArray are
        /// not moved.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            float x = this.Rectangle.Left;
            float num1 = this.Rectangle.Top;
            float num2 = this.Rectangle.Right;
            float num3 = this.Rectangle.Bottom;
            switch (handleNumber)
            {
                case 1:
                    x = point.X;
                    num1 = point.Y;
                    break;
                case 2:
                    num1 = point.Y;
                    break;
                case 3:
                    num2 = point.X;
                    num1 = point.Y;
                    break;
                case 4:
                    num2 = point.X;
                    break;
                case 5:
                    num2 = point.X;
                    num3 = point.Y;
                    break;
                case 6:
                    num3 = point.Y;
                    break;
                case 7:
                    x = point.X;
                    num3 = point.Y;
                    break;
                case 8:
                    x = point.X;
                    break;
            }
            this.SetRectangle(x, num1, num2 - x, num3 - num1);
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
            this.pointArray.Add(point);
        }
        /// <summary>
        /// startPoint takes the previous endPoint before endPoint becomes the new vertex, so after
        /// two or more calls the pair holds the last two added vertices.
        /// </summary>
        internal void setNextPoint(Point p)
        {
            this.AddPoint(p);
            this.startPoint = this.endPoint;
            this.endPoint = p;
        }
        // Properties
        public override int HandleCount
        {
            get
            {
                return this.pointArray.Count;
            }
        }

        // Methods
        public override void DrawTracker(Graphics g)
        {
        }

        public override DrawObject Clone()
        {
            return null;
        }

        public override RectangleF GetBoundingBox()
        {
            return this.rectangle;
        }
    }
}
