/*
 * Holds a filled, closed polygon label as a list of vertices and draws, selects, moves and
 * reshapes it. Vertices are added one at a time through AddPoint or setNextPoint, and setNextPoint
 * also keeps startPoint and endPoint on the two newest points. Every other member reads the same
 * pointArray. Each vertex is also a 1-based handle: GetHandle and MoveHandleTo map handle n to
 * pointArray[n - 1], and DrawTracker and HitTest walk handles 1 to HandleCount. HitTest checks
 * handles before the body, whose test is an even-odd ray cast, while IntersectsWith and the
 * tracker frame use the vertex bounding box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;

namespace PaintDotNet.Annotation.Label
{
    public class DrawPolygon : DrawObject
    {
        #region fields
        /// <summary>
        /// Loaded once from the resource stream and shared by every DrawPolygon; GetHandleCursor
        /// returns it for any handle number.
        /// </summary>
        private static System.Windows.Forms.Cursor handleCursor = new System.Windows.Forms.Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));
        /// <summary>
        /// Vertices in drawing order. The edge from the last vertex back to the first is added by
        /// FillPolygon and DrawPolygon and by the wrap-around in PointInObject.
        /// </summary>
        private List<System.Drawing.PointF> pointArray;
        public PolygonPolygon polygonStyle;
        /// <summary>
        /// Only DrawTracker writes and reads this, storing the latest bounding box here before
        /// framing it.
        /// </summary>
        private RectangleF rectangleF;
        #endregion

        #region initialization
        /// <summary>
        /// Starts with an empty point list and no style; both Clone methods use this constructor
        /// and fill in points and style afterwards.
        /// </summary>
        public DrawPolygon()
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawPolygon;

            pointArray = new List<PointF>();

            Initialize();
        }

        /// <summary>
        /// Begins a polygon at the first click: one vertex at (x1, y1), startPoint set to it, and
        /// the style taken from the surface's current label style settings.
        /// </summary>
        public DrawPolygon(ISurfaceBox surfaceBox, int x1, int y1)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawPolygon;
            this.polygonStyle = surfaceBox.GetLabelStyleModel().polygonPolygon;
            
            pointArray = new List<PointF>();
            startPoint.X = x1;
            startPoint.Y = y1;
            pointArray.Add(new PointF(x1, y1));
            
            Initialize();
        }

        /// <summary>
        /// Builds a polygon from an existing vertex list. The list is kept by reference, so later
        /// changes to the caller's list show up here. It needs at least two points, because
        /// startPoint and endPoint are read from the last two entries; with three points they
        /// become points[1] and points[2]. Unlike the other constructors it does not call
        /// Initialize.
        /// </summary>
        public DrawPolygon(ISurfaceBox surfaceBox, List<System.Drawing.PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawPolygon;
            this.ISurfaceBox = surfaceBox;
            this.polygonStyle = (PolygonPolygon)parentStyleModel;

            pointArray = points;

            startPoint = points[points.Count - 2];
            endPoint = points[points.Count - 1];
        }
        #endregion

        #region methods

        /// <summary>
        /// Copies the vertices one at a time into the new object's own list, so moving the clone's
        /// points leaves this polygon unchanged.
        /// </summary>
        public override DrawObject Clone()
        {
            DrawPolygon drawPolygon = new DrawPolygon();
            drawPolygon.objectType = DrawClass.Label;
            drawPolygon.drawToolType = DrawToolType.DrawPolygon;
            drawPolygon.ISurfaceBox = this.ISurfaceBox;
            foreach (PointF point in pointArray)
            {
                drawPolygon.pointArray.Add(point);
            }
            drawPolygon.polygonStyle = this.polygonStyle;
            drawPolygon.startPoint = this.startPoint;
            drawPolygon.endPoint = this.endPoint;
           
            FillDrawObjectFields(drawPolygon);
            return drawPolygon;
        }

        /// <summary>
        /// Same as Clone(), except that the copy is bound to the given surface, whose UnscaleScalar
        /// then governs the copy's Move.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawPolygon drawPolygon = new DrawPolygon();
            drawPolygon.objectType = DrawClass.Label;
            drawPolygon.drawToolType = DrawToolType.DrawPolygon;
            drawPolygon.ISurfaceBox = surfaceBox;
            foreach (PointF point in pointArray)
            {
                drawPolygon.pointArray.Add(point);
            }

            drawPolygon.startPoint = this.startPoint;
            drawPolygon.endPoint = this.endPoint;
            drawPolygon.polygonStyle = this.polygonStyle;

            FillDrawObjectFields(drawPolygon);

            return drawPolygon;
        }

        public override void Draw(Graphics g)
        {
            // At least 3 points needed
            if (HandleCount < 3)
                return;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Color color = Color.FromArgb(this.polygonStyle.lineColor);
            Pen pen = new Pen(color, PenWidth);

            // The pen was created with PenWidth, but its width is replaced here by the style's
            // lineWidth, so the style decides the outline thickness.
            int width = polygonStyle.lineWidth;
            // lineStyle is an integer cast straight to DashStyle, so its values must follow that
            // enum's numbering.
            pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)this.polygonStyle.lineStyle;
            pen.Width = width;
            
            Color fillColor = Color.FromArgb(this.polygonStyle.fillColor);
            SolidBrush fillBrush = new SolidBrush(fillColor);
            // Fill first and outline second, so the outline is painted over the edge of the fill.
            g.FillPolygon(fillBrush, pointArray.ToArray());
            g.DrawPolygon(pen, pointArray.ToArray());

            pen.Dispose();
            fillBrush.Dispose();
        }

        public void AddPoint(PointF point)
        {
            pointArray.Add(point);
        }

        public override int HandleCount
        {
            get
            {
                return pointArray.Count;
            }
        }

        /// <summary>
        /// Clamps out-of-range handle numbers to the nearest vertex: with five points, 0 maps to
        /// handle 1 and 7 maps to handle 5. With no points the clamp ends at 0 and the index
        /// becomes -1.
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber < 1)
                handleNumber = 1;

            if (handleNumber > pointArray.Count) handleNumber = pointArray.Count;

            PointF point = pointArray[handleNumber - 1];

            return point;
        }

        public override System.Windows.Forms.Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        /// <summary>
        /// Uses the same clamping as GetHandle, then replaces that vertex with the integer point,
        /// which converts to PointF.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber < 1) handleNumber = 1;
            if (handleNumber > pointArray.Count) handleNumber = pointArray.Count;

            pointArray[handleNumber - 1] = point;
        }

        public override void Move(int deltaX, int deltaY)
        {
            //delta mouse movement
            int count = pointArray.Count;
            PointF point;
            for (int n = 0; n < count; n++)
            {
                // Both deltas go through ISurfaceBox.UnscaleScalar and the same offset is added to
                // every vertex, so the shape is translated without changing its form; ISurfaceBox
                // must be set.
                point = new PointF((float)pointArray[n].X + this.ISurfaceBox.UnscaleScalar(deltaX), (float)pointArray[n].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
               
                pointArray[n] = point;
            }
        }

        public override void DrawTracker(Graphics g)
        {
            // Black squares on each handle and a white frame around the bounding box are drawn
            // only while the polygon is selected.
            if (!Selected) return;

            SolidBrush brush = new SolidBrush(Color.Black);
            for (int i = 1; i <= HandleCount; i++)
            {
                g.FillRectangle(brush, GetHandleRectangle(i));
            }
            brush.Dispose();
            rectangleF = GetBoundingBox();
            g.DrawRectangle(new Pen(Color.White), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
        }

        /// <summary>
        /// Returns the 1-based handle number when a selected polygon's handle contains the point, 0
        /// when the point is inside the polygon, and -1 otherwise. Handles are tested first, so a
        /// handle lying over the body wins.
        /// </summary>
        public override int HitTest(Point point)
        {
            // See if the point is on a resizing handle
            if (Selected)
            {
                for (int i = 1; i <= HandleCount; i++)
                {
                    if (GetHandleRectangle(i).Contains(point))
                        return i;
                }
            }

            // Otherwise see if the point is in the object
            if (PointInObject(point))
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// Even-odd ray cast: counts how many edges a ray from the point towards +X crosses, and an
        /// odd count means inside.
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            int intersectionCount = 0;

            int PointCount = pointArray.Count;
            // The first vertex is read before the loop, so the polygon must have at least one
            // point.
            PointF p1 = pointArray[0];
            for (int i = 1; i <= PointCount; i++)
            {
                // i % PointCount wraps the last step to index 0, adding the closing edge from the
                // last vertex to the first.
                PointF p2 = pointArray[i % PointCount];
                // The half-open range (above the lower end, at or below the upper end) counts a
                // vertex shared by two edges only once and never matches a horizontal edge.
                if (point.Y > Math.Min(p1.Y, p2.Y) &&
                    point.Y <= Math.Max(p1.Y, p2.Y))
                {
                    if (point.X <= Math.Max(p1.X, p2.X))
                    {
                        if (p1.Y != p2.Y)
                        {
                            // Example: square (0,0),(10,0),(10,10),(0,10) and point (5,5). Only
                            // edges (10,0)-(10,10) and (0,10)-(0,0) span Y=5. The first gives
                            // xIntersection 10 and counts; the second fails the X <= 0 test. The
                            // count is 1, which is odd, so the point is inside.
                            double xIntersection = (point.Y - p1.Y) *
                                                   (p2.X - p1.X) / (p2.Y - p1.Y) + p1.X;
                            if (p1.X == p2.X || point.X <= xIntersection)
                            {
                                intersectionCount++;
                            }
                        }
                    }
                }
                p1 = p2;
            }

            if (intersectionCount % 2 == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Tests only the bounding box, so a rectangle that touches the box but misses the polygon
        /// itself still counts as intersecting.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            return GetBoundingBox().IntersectsWith(rectangle);
        }

        /// <summary>
        /// Takes the minimum and maximum X and Y over all vertices. Points (2,8), (6,3), (4,5) give
        /// left 2, top 3, right 6 and bottom 8, so the box is (2, 3, 4, 5). An empty list gives a
        /// zero-size box at (0, 0).
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            RectangleF rectF;
            float left = 0, right = 0, bottom = 0, top = 0;

            for (int i = 0; i < pointArray.Count; i++)
            {
                if (i == 0)
                {
                    left = right = pointArray[i].X;
                    top = bottom = pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > right) right = pointArray[i].X;
                    if (pointArray[i].X < left) left = pointArray[i].X;
                    if (pointArray[i].Y > bottom) bottom = pointArray[i].Y;
                    if (pointArray[i].Y < top) top = pointArray[i].Y;
                }
            }
            rectF = new RectangleF(left, top,
                right - left, bottom - top);

            return rectF;
        }

        /// <summary>
        /// Adds the vertex and shifts the pair, so startPoint and endPoint stay on the two most
        /// recent points.
        /// </summary>
        internal void setNextPoint(PointF p)
        {
            AddPoint(p);

            startPoint = this.endPoint;
            endPoint = p;
        }

        /// <summary>
        /// Moves endPoint only; no vertex is added.
        /// </summary>
        internal void setEndPoint(PointF p)
        {
            endPoint = p;
        }

        /// <summary>
        /// Returns the live list, so changes the caller makes alter this polygon directly.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            return this.polygonStyle;
        }
        #endregion
    }
}
