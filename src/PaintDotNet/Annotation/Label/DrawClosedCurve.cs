/*
 * Keeps a filled, closed cardinal-spline label as a list of points, one handle per point. Points
 * arrive through the one-point constructor followed by AddPoint or setNextPoint, or as a whole
 * saved list. setNextPoint keeps startPoint and endPoint on the last two points added. Draw paints
 * nothing below three points. Hit tests go through CreateObjects, which caches a path, pen and
 * region built from GetBoundingBox; Move and MoveHandleTo discard that cache through Invalidate so
 * the next test rebuilds it.
 */
using PaintDotNet.Base.SettingModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Label
{
    public class DrawClosedCurve : DrawObject
    {
        private List<PointF> pointArray;
        private static Cursor handleCursor =
            new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

        /// <summary>
        /// Colour, width, dash and fill read by Draw. The parameterless constructor leaves it
        /// unset, so it must be assigned before Draw runs on three or more points.
        /// </summary>
        public LabelStyleModel.ClosedCurve labelClosedCurveStyleModel;

        public DrawClosedCurve()
            : base()
        {
            objectType = Enum.DrawClass.Label;
            drawToolType = Enum.DrawToolType.DrawClosedCurve;
            pointArray = new List<PointF>();
            Initialize();
        }

        /// <summary>
        /// Takes the surface's current closed-curve style but does not store ISurfaceBox, which is
        /// why both Clone overloads assign it.
        /// </summary>
        public DrawClosedCurve(ISurfaceBox surfaceBox,
                        int x1, int y1)
            : base()
        {
            objectType = Enum.DrawClass.Label;
            drawToolType = Enum.DrawToolType.DrawClosedCurve;
            labelClosedCurveStyleModel = surfaceBox.GetLabelStyleModel().closedCurveModel;
            pointArray = new List<PointF>();

            startPoint.X = x1;
            startPoint.Y = y1;

            pointArray.Add(new PointF(x1, y1));
            Initialize();
        }

        /// <summary>
        /// The list is kept, not copied, so edits to the shape change the caller's list. It needs
        /// at least two points, since startPoint and endPoint come from the last two entries.
        /// </summary>
        public DrawClosedCurve(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base()
        {
            objectType = Enum.DrawClass.Label;
            drawToolType = Enum.DrawToolType.DrawClosedCurve;
            ISurfaceBox = surfaceBox;
            labelClosedCurveStyleModel = (LabelStyleModel.ClosedCurve)parentStyleModel;

            pointArray = points;
            startPoint = points[points.Count - 2];
            endPoint = points[points.Count - 1];
        }

        /// <summary>
        /// The constructor's (0,0) point is cleared before copying. The copy then holds exactly
        /// this shape's points in a list of its own, so moving one shape leaves the other in place.
        /// </summary>
        public override DrawObject Clone()
        {
            DrawClosedCurve drawPolyline = new DrawClosedCurve(ISurfaceBox, 0, 0);
            drawPolyline.objectType = Enum.DrawClass.Label;
            drawPolyline.drawToolType = Enum.DrawToolType.DrawClosedCurve;
            drawPolyline.ISurfaceBox = ISurfaceBox;

            drawPolyline.pointArray.Clear();
            foreach (PointF p in pointArray)
            {
                drawPolyline.pointArray.Add(new PointF(p.X, p.Y));
            }

            drawPolyline.startPoint = startPoint;
            drawPolyline.endPoint = endPoint;
            drawPolyline.labelClosedCurveStyleModel = labelClosedCurveStyleModel;
            FillDrawObjectFields(drawPolyline);
            return drawPolyline;
        }

        /// <summary>
        /// Like Clone(), but the copy is bound to surfaceBox. The style the constructor read from
        /// that surface is replaced by this shape's style.
        /// </summary>
        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawClosedCurve drawPolyline = new DrawClosedCurve(surfaceBox, 0, 0);
            drawPolyline.objectType = Enum.DrawClass.Label;
            drawPolyline.drawToolType = Enum.DrawToolType.DrawClosedCurve;
            drawPolyline.ISurfaceBox = surfaceBox;

            drawPolyline.pointArray.Clear();
            foreach (PointF p in pointArray)
            {
                drawPolyline.pointArray.Add(new PointF(p.X, p.Y));
            }

            drawPolyline.startPoint = startPoint;
            drawPolyline.endPoint = endPoint;
            drawPolyline.labelClosedCurveStyleModel = labelClosedCurveStyleModel;
            FillDrawObjectFields(drawPolyline);
            return drawPolyline;
        }

        /// <summary>
        /// The fill goes first so the outline is drawn over it. Both calls use tension 1.0 and
        /// alternate fill mode, so where the curve crosses itself, alternate enclosed pieces stay
        /// unfilled.
        /// </summary>
        public override void Draw(Graphics g)
        {
            if (HandleCount < 3)
                return;

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Color color = Color.FromArgb(labelClosedCurveStyleModel.lineColor);
            int width = labelClosedCurveStyleModel.lineWidth;
            Color fillColor = Color.FromArgb(labelClosedCurveStyleModel.fillColor);
            Pen pen = new Pen(color, width);
            pen.DashStyle = (DashStyle)labelClosedCurveStyleModel.lineStyle;

            float tension = 1.0f;
            FillMode fillmode = FillMode.Alternate;

            SolidBrush brush = new SolidBrush(fillColor);
            /* Fill the area */
            g.FillClosedCurve(brush, pointArray.ToArray(), fillmode, tension);

            /* Draw the outline */
            g.DrawClosedCurve(pen, pointArray.ToArray(), tension, fillmode);

            brush.Dispose();
            pen.Dispose();
        }

        public void AddPoint(PointF point)
        {
            pointArray.Add(point);
        }

        public override int HandleCount
        {
            get { return pointArray.Count; }
        }

        /// <summary>
        /// Handle numbers are 1-based and clamped: 0 returns the first point, and any number past
        /// the end returns the last. An empty list clamps to index -1 and throws.
        /// </summary>
        public override PointF GetHandle(int handleNumber)
        {
            if (handleNumber < 1) handleNumber = 1;
            if (handleNumber > pointArray.Count) handleNumber = pointArray.Count;
            return pointArray[handleNumber - 1];
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        /// <summary>
        /// Clamped like GetHandle. The cached hit area is dropped so the next hit test sees the
        /// moved vertex.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (handleNumber < 1) handleNumber = 1;
            if (handleNumber > pointArray.Count) handleNumber = pointArray.Count;
            pointArray[handleNumber - 1] = point;
            Invalidate();
        }

        /// <summary>
        /// Each delta goes through UnscaleScalar before being added to every vertex.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            int n = pointArray.Count;
            for (int i = 0; i < n; ++i)
            {
                PointF p = new PointF(pointArray[i].X + ISurfaceBox.UnscaleScalar(deltaX),
                                        pointArray[i].Y + ISurfaceBox.UnscaleScalar(deltaY));
                pointArray[i] = p;
            }
            Invalidate();
        }

        /* Create the graphics path */
        protected virtual void CreateObjects()
        {
            // The hit area is built lazily and kept until Invalidate. It is the bounding
            // rectangle, not the curve itself, so a click inside the box but outside the curve
            // still counts as a hit. When the box is flat in one direction, the points' polyline
            // widened by the line width is used.
            if (AreaPath != null)
                return;

            AreaPath = new GraphicsPath();
            RectangleF boundingBox = GetBoundingBox();
            // For points (0,0), (10,0), (20,5) the box (0,0,20,5) is used. For (0,0), (10,0),
            // (20,0) the height is 0, so the widened polyline is used. A single point has both
            // sides 0 and gets a zero-size rectangle.
            if ((boundingBox.Width > 0) == (boundingBox.Height > 0))
                AreaPath.AddRectangle(boundingBox);
            else
            {
                AreaPath.AddLines(pointArray.ToArray());
                AreaPen = new Pen(Color.Black, labelClosedCurveStyleModel.lineWidth);
                AreaPath.Widen(AreaPen);
            }
            AreaPath.CloseFigure();

            AreaRegion = new Region(AreaPath);
        }

        /// <summary>
        /// Disposes and nulls each cached object. A null AreaPath is what makes the next
        /// CreateObjects rebuild from the current points.
        /// </summary>
        protected void Invalidate()
        {
            if (AreaPath != null)
            {
                AreaPath.Dispose();
                AreaPath = null;
            }
            if (AreaPen != null)
            {
                AreaPen.Dispose();
                AreaPen = null;
            }
            if (AreaRegion != null)
            {
                AreaRegion.Dispose();
                AreaRegion = null;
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

        private GraphicsPath areaPath = null;
        private Pen areaPen = null;
        private Region areaRegion = null;

        public override void DrawTracker(Graphics g)
        {
            if (!Selected)
                return;

            SolidBrush fillBrush = new SolidBrush(Color.Black);
            for (int i = 1; i <= HandleCount; ++i)
            {
                g.FillRectangle(fillBrush, GetHandleRectangle(i));
            }
            fillBrush.Dispose();

            RectangleF r = GetBoundingBox();
            g.DrawRectangle(new Pen(Color.White), r.X, r.Y, r.Width, r.Height);
        }

        /// <summary>
        /// Returns a 1-based handle number, 0 for the body or -1 for a miss. Handles are tried
        /// first and only while selected, so a handle inside the box wins over the body.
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

        protected override bool PointInObject(Point point)
        {
            CreateObjects();
            return AreaRegion.IsVisible(point);
        }

        /// <summary>
        /// For a curve that is not flat, any overlap with the bounding box counts.
        /// </summary>
        public override bool IntersectsWith(Rectangle rectangle)
        {
            CreateObjects();
            return AreaRegion.IsVisible(rectangle);
        }

        /// <summary>
        /// For (2,5), (8,1), (4,9) the extremes are x 2 to 8 and y 1 to 9, giving (2,1,6,8). An
        /// empty list gives (0,0,0,0).
        /// </summary>
        public override RectangleF GetBoundingBox()
        {
            RectangleF r;
            float x1 = 0, x2 = 0, y1 = 0, y2 = 0;
            for (int i = 0; i < pointArray.Count; ++i)
            {
                if (i == 0)
                {
                    x1 = x2 = pointArray[i].X;
                    y1 = y2 = pointArray[i].Y;
                }
                else
                {
                    if (pointArray[i].X > x2) x2 = pointArray[i].X;
                    if (pointArray[i].X < x1) x1 = pointArray[i].X;
                    if (pointArray[i].Y > y2) y2 = pointArray[i].Y;
                    if (pointArray[i].Y < y1) y1 = pointArray[i].Y;
                }
            }

            r = new RectangleF(x1, y1, x2 - x1, y2 - y1);
            return r;
        }

        /// <summary>
        /// The old endPoint becomes startPoint and p becomes endPoint, matching how the list
        /// constructor sets them.
        /// </summary>
        internal void setNextPoint(PointF p)
        {
            AddPoint(p);
            startPoint = endPoint;
            endPoint = p;
        }

        /// <summary>
        /// Only endPoint changes. No point is added, so Draw and the handles are unaffected.
        /// </summary>
        internal void setEndPoint(PointF p)
        {
            endPoint = p;
        }

        /// <summary>
        /// The live list is returned, so changes made through it alter the shape without clearing
        /// the cached hit area.
        /// </summary>
        public override List<PointF> GetPoints()
        {
            return pointArray;
        }

        public override ParentStyleModel GetStyle()
        {
            return labelClosedCurveStyleModel;
        }
    }
}
