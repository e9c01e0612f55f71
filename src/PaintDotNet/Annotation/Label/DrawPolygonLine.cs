/*
 * Holds an open polyline label as a list of points and draws, selects, moves and reshapes it.
 * Points are appended through AddPoint or setNextPoint, and each point is also a 1-based handle
 * for GetHandle, MoveHandleTo, DrawTracker and HitTest. Hit tests go through a lazily built cache
 * of a GraphicsPath, a Pen and a Region. PointInObject and IntersectsWith call CreateObjects,
 * which builds the cache only while AreaPath is null, and Invalidate disposes all three so the
 * next test rebuilds them. MoveHandleTo and Move call Invalidate after changing points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.Label
{
    public class DrawPolygonLine : DrawObject
    {
        #region fields
        /// <summary>
        /// Loaded once from the resource stream and shared by every DrawPolygonLine;
        /// GetHandleCursor returns it for any handle number.
        /// </summary>
        private static Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));
        /// <summary>
        /// Public and also returned live by GetPoints. Edits made through it, rather than through
        /// MoveHandleTo or Move, leave any cached hit region as it was until Invalidate runs.
        /// </summary>
        public List<System.Drawing.PointF> pointArray;
        /// <summary>
        /// Cached hit-test shape; null means CreateObjects must rebuild the cache.
        /// </summary>
        private GraphicsPath areaPath = null;
        /// <summary>
        /// Pen used to widen the path for flat lines; it is kept in a field so Invalidate can
        /// dispose it.
        /// </summary>
        private Pen areaPen = null;
        private System.Drawing.Region areaRegion = null;

        private Polyline labelPolylineStyleModel;

        /// <summary>
        /// Write-only. Replacing the style does not clear the cached region, which may have been
        /// widened with the old lineWidth.
        /// </summary>
        public Polyline LabelPolylineStyleModel
        {
            set { labelPolylineStyleModel = value; }
        }
        #endregion

        #region initialization

        /// <summary>
        /// Starts with an empty point list and no style.
        /// </summary>
        public DrawPolygonLine()
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawPolygonLine;
            pointArray = new List<System.Drawing.PointF>();

            Initialize();
        }

        /// <summary>
        /// Seeds two points, the click and one pixel down and right, so the line has the two points
        /// Draw needs at once. A click at (10, 20) gives (10, 20) and (11, 21).
        /// </summary>
        public DrawPolygonLine(ISurfaceBox surfaceBox, int x1, int y1)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawPolygonLine;
       
            this.labelPolylineStyleModel = surfaceBox.GetLabelStyleModel().polylineModel;
            
            pointArray = new List<System.Drawing.PointF>();
            startPoint.X = x1;
            startPoint.Y = y1;
            endPoint.X = x1 + 1;
            endPoint.Y = y1 + 1;
            pointArray.Add(new PointF(x1, y1));
            pointArray.Add(new PointF(x1 + 1, y1 + 1));

            Initialize();
        }

        /// <summary>
        /// Keeps the given list by reference and needs at least two points, since startPoint and
        /// endPoint come from the last two entries; Initialize is not called here.
        /// </summary>
        public DrawPolygonLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawPolygonLine;
            this.ISurfaceBox = surfaceBox;
            this.labelPolylineStyleModel = (Polyline)parentStyleModel;
           
            pointArray = points;

            startPoint = points[points.Count - 2];
            endPoint = points[points.Count - 1];
        }
        #endregion

        #region methods
        /// <summary>
        /// Built through the seeding constructor, so the list is cleared first to drop its two seed
        /// points before this object's points are copied in.
        /// </summary>
        public override DrawObject Clone()
        {
            DrawPolygonLine drawPolygonLine = new DrawPolygonLine(this.ISurfaceBox, 0, 0);
            drawPolygonLine.objectType = DrawClass.Label;
            drawPolygonLine.drawToolType = DrawToolType.DrawPolygonLine;
            drawPolygonLine.ISurfaceBox = this.ISurfaceBox;
            drawPolygonLine.pointArray.Clear();
            foreach (PointF point in pointArray)
            {
                drawPolygonLine.pointArray.Add(point);
            }
            drawPolygonLine.startPoint = this.startPoint;
            drawPolygonLine.endPoint = this.endPoint;
            drawPolygonLine.labelPolylineStyleModel = labelPolylineStyleModel;

            FillDrawObjectFields(drawPolygonLine);
            return drawPolygonLine;
        }

        /// <summary>
        /// Same as Clone(), but the copy is bound to the given surface. The seeding constructor
        /// reads that surface's style, which is then replaced with this object's style.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawPolygonLine drawPolygonLine = new DrawPolygonLine(surfaceBox, 0, 0);
            drawPolygonLine.objectType = DrawClass.Label;
            drawPolygonLine.drawToolType = DrawToolType.DrawPolygonLine;
            drawPolygonLine.ISurfaceBox = surfaceBox;
            drawPolygonLine.pointArray.Clear();
            foreach (PointF point in pointArray)
            {
                drawPolygonLine.pointArray.Add(point);
            }

            drawPolygonLine.startPoint = this.startPoint;
            drawPolygonLine.endPoint = this.endPoint;
            drawPolygonLine.labelPolylineStyleModel = this.labelPolylineStyleModel;

            FillDrawObjectFields(drawPolygonLine);

            return drawPolygonLine;
        }

        public override void Draw(Graphics g)
        {
            // Needs two points because DrawLines joins consecutive points; the last point is not
            // joined back to the first.
            if (HandleCount < 2)
                return;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Color color = Color.FromArgb(this.labelPolylineStyleModel.lineColor);
            int width = labelPolylineStyleModel.lineWidth;
            Pen pen = new Pen(color, width);
            // lineStyle is cast straight to DashStyle, so its integer values must follow that
            // enum.
            pen.DashStyle=(System.Drawing.Drawing2D.DashStyle)this.labelPolylineStyleModel.lineStyle;
            g.DrawLines(pen, pointArray.ToArray());

            pen.Dispose();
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

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber < 1) handleNumber = 1;
            if (handleNumber > pointArray.Count) handleNumber = pointArray.Count;

            pointArray[handleNumber - 1] = point;
            // A vertex moved, so the cached hit region no longer matches and is dropped.
            Invalidate();
        }

        public override void Move(int deltaX, int deltaY)
        {
            //delta mouse movement
            int count = pointArray.Count;
            PointF point;
            for (int n = 0; n < count; n++)
            {
                // Each delta is passed through ISurfaceBox.UnscaleScalar and added to every point,
                // translating the line without reshaping it.
                point = new PointF(
                    pointArray[n].X + this.ISurfaceBox.UnscaleScalar(deltaX),
                    pointArray[n].Y + this.ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[n] = point;
            }
            // Clears the cached region after the translation.
            Invalidate();
        }

        /// <summary>
        /// Returns early while the cache exists. The region is the whole bounding rectangle, so a
        /// click anywhere in that box hits the line, not only near its segments. When the box is
        /// flat in one direction, the segments widened by the line width are used instead.
        /// </summary>
        protected virtual void CreateObjects()
        {
            // A cached region is reused until Invalidate clears AreaPath.
            if (AreaPath != null)
                return;

            AreaPath = new GraphicsPath();
            RectangleF boundingBox = GetBoundingBox();
            // True when width and height are both positive or both zero. Points (0,0) and (10,5)
            // give a 10 by 5 box and a rectangle region. Points (0,0) and (10,0) give height 0, so
            // the widened segments are used. A 0 by 0 box adds an empty rectangle.
            if ((boundingBox.Width > 0) == (boundingBox.Height > 0))
                AreaPath.AddRectangle(boundingBox);
            else
            {
                AreaPath.AddLines(pointArray.ToArray());
                // The pen width is the style's lineWidth, so a horizontal line of width 4 gets a
                // hit band 4 wide around its segments.
                AreaPen = new Pen(Color.Black, labelPolylineStyleModel.lineWidth);
                AreaPath.Widen(AreaPen);
            }
            AreaPath.CloseFigure();
            // The region is built from the finished path and answers every IsVisible query until
            // the next Invalidate.
            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        /// Disposes and nulls each cached object so CreateObjects rebuilds them on the next hit
        /// test; when nothing is cached it does nothing.
        /// </summary>
        protected void Invalidate()
        {
            if (AreaPath != null)
            {
                AreaPath.Dispose(); AreaPath = null;
            }
            if (AreaPen != null)
            {
                AreaPen.Dispose(); AreaPen = null;
            }
            if (AreaRegion != null)
            {
                AreaRegion.Dispose(); AreaRegion = null;
            }
        }

        protected GraphicsPath AreaPath
        {
            get { return areaPath; }
            set { areaPath = value; }
        }
        protected Pen AreaPen
        {
            get { return areaPen; }
            set { areaPen = value; }
        }

        protected Region AreaRegion
        {
            get { return areaRegion; }
            set { areaRegion = value; }
        }

        public override void DrawTracker(Graphics g)
        {
            // Black squares on each handle and a white frame around the bounding box are drawn
            // only while the line is selected.
            if (!Selected) return;

            SolidBrush brush = new SolidBrush(Color.Black);
            for (int i = 1; i <= HandleCount; i++)
            {
                g.FillRectangle(brush, GetHandleRectangle(i));
            }
            brush.Dispose();
            RectangleF boundingBox = GetBoundingBox();
            g.DrawRectangle(new Pen(Color.White), boundingBox.X, boundingBox.Y, boundingBox.Width, boundingBox.Height);
        }

        /// <summary>
        /// Returns the 1-based handle number when a selected line's handle contains the point, 0
        /// when the point is in the hit region, and -1 otherwise. Handles are tested first.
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
        /// Builds the cache if needed, then tests the point against the region. That region is the
        /// whole bounding box unless the box is flat in one direction.
        /// </summary>
        protected override bool PointInObject(Point point)
        {
            CreateObjects();
            
            return AreaRegion.IsVisible(point);
        }

        /// <summary>
        /// True when any part of the rectangle lies in the cached region, so unlike DrawPolygon
        /// this uses the region rather than only the box.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// Takes the minimum and maximum X and Y over all points. An empty list gives a zero-size
        /// box at (0, 0). A single point gives a zero-size box at that point, which CreateObjects
        /// treats as the rectangle case.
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
        /// Appends the point and moves the start/end pair forward onto the two newest points; it
        /// does not call Invalidate.
        /// </summary>
        internal void setNextPoint(PointF p)
        {
            AddPoint(p);

            startPoint = this.endPoint;
            endPoint = p;
        }

        /// <summary>
        /// Moves endPoint only; no point is added to the list.
        /// </summary>
        internal void setEndPoint(PointF p)
        {
            endPoint = p;
        }

        /// <summary>
        /// Returns the live list, so changes the caller makes alter this line directly.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            return this.labelPolylineStyleModel;
        }
        #endregion
    }
}
