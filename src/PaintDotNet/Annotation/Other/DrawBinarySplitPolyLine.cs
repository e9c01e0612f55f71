/*
 * A dashed red polyline built point by point as an interaction shape, stroked with the surface
 * box's segmentation width. The constructor seeds the start, the end and the first vertex with one
 * point. AddPoint or setNextPoint append vertices, and Draw strokes them once at least two exist.
 * MoveHandleTo drags one vertex chosen by a 1-based handle number, clamped into range.
 */
namespace PaintDotNet.Annotation.Other 
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using PaintDotNet.Annotation.Enum;

    public class DrawBinarySplitPolyLine : DrawObject
    {
        /// <summary>
        /// Integer vertices in insertion order; the list holds one point right after construction.
        /// </summary>
        public List<Point> pointArray = new List<Point>();

        public DrawBinarySplitPolyLine(ISurfaceBox surfaceBox, int x1, int y1)
        {
            this.objectType = DrawClass.Interaction;
            this.drawToolType = DrawToolType.BinarySplitPolyline;
            this.ISurfaceBox = surfaceBox;
            this.startPoint.X = x1;
            this.startPoint.Y = y1;
            this.endPoint.X = x1;
            this.endPoint.Y = y1;
            // Start, end and first vertex all begin at the same point.
            this.pointArray.Add(new Point(x1, y1));

            this.Initialize();
        }

        public override DrawObject Clone()
        {
            return null;
        }

        public override void Draw(Graphics g)
        {
            // Nothing is drawn until a second point gives a segment.
            if (this.HandleCount < 2)
            {
                return;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The width is fetched from GetSegmentationWidth on every paint.
            Pen p = new Pen(Color.Red, this.ISurfaceBox.GetSegmentationWidth());
            p.DashStyle = DashStyle.Dash;

            g.DrawLines(p, this.pointArray.ToArray());

            // Dispose
            p.Dispose();
        }

        // Methods
        public void AddPoint(Point point)
        {
            this.pointArray.Add(point);
        }

        internal void setNextPoint(Point p)
        {
            AddPoint(p);
            // Shifts the segment ends so that startPoint and endPoint always bracket the last
            // added segment.
            this.startPoint = endPoint;
            this.endPoint = p;
        }

        public override RectangleF GetBoundingBox()
        {
            // Returns the rectangle, which the vertices do not update.
            return this.rectangle;
        }

        /// <summary>
        /// Parameters assume the user is dragging handleNumber to point.
        /// Clients should call Invalidate appropriately.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Out-of-range handles are clamped into 1..Count: with four vertices, -2 moves the
            // first and 9 moves the fourth.
            if (handleNumber < 1)
            {
                handleNumber = 1;
            }

            if (handleNumber > this.pointArray.Count)
            {
                handleNumber = this.pointArray.Count;
            }

            // Replaces one vertex in place; the count and order are kept.
            this.pointArray[handleNumber - 1] = point;
        }

        public override int HandleCount
        {
            get { return this.pointArray.Count; }
        }
    } //DrawBinarySplitPolyLine
} //PaintDotNet.Annotation.Other
