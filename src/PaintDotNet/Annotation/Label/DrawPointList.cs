/*
 * Point-list annotations share DrawPointList: the freehand pencil stroke and the smudge polygon.
 * pointArray is the single source of truth for them: it gives the handles, the bounding box, the
 * Rectangle getter and GetPoints. The tools extend it point by point with AddPoint while drawing.
 * Subclasses choose only Closed and the pen, and Closed decides whether DrawOutline and
 * PointInObject count the side from the last point back to the first.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// Base of the labels made of a list of points (the pencil stroke, the smudge polygon): every
    /// point is a handle, numbered from 1. An open list is hit near its segments, a closed one
    /// also inside.
    /// </summary>
    public abstract class DrawPointList : DrawObject
    {
        private static Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

        /// <summary>
        /// Always non-null. Constructors seed it, AddPoint grows it, and Clone replaces it with a
        /// copy.
        /// </summary>
        protected List<PointF> pointArray = new List<PointF>();

        protected DrawPointList(ISurfaceBox surfaceBox, DrawClass drawClass, DrawToolType toolType, int x, int y)
        {
            objectType = drawClass;
            drawToolType = toolType;
            ISurfaceBox = surfaceBox;
            startPoint = new PointF(x, y);
            // startPoint also becomes the first entry, so a list started from the tool always has
            // at least one point.
            pointArray.Add(startPoint);
            Initialize();
        }

        protected DrawPointList(ISurfaceBox surfaceBox, DrawClass drawClass, DrawToolType toolType, List<PointF> points)
        {
            objectType = drawClass;
            drawToolType = toolType;
            ISurfaceBox = surfaceBox;
            pointArray.AddRange(points);
            // An empty saved list leaves startPoint at its default value and the list empty; the
            // members below handle that case.
            if (pointArray.Count > 0)
                startPoint = pointArray[0];
        }

        /// <summary>True when the outline closes back to the first point.</summary>
        protected abstract bool Closed { get; }

        public void AddPoint(PointF point)
        {
            pointArray.Add(point);
            // endPoint always tracks the most recently added point.
            endPoint = point;
        }

        public void setNextPoint(Point point)
        {
            // The Point converts implicitly to PointF.
            AddPoint(point);
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawPointList clone = (DrawPointList)MemberwiseClone();
            clone.ISurfaceBox = surfaceBox;
            // Without this copy, MemberwiseClone would leave both objects sharing one list, and
            // moving one would move the other.
            clone.pointArray = new List<PointF>(pointArray);
            FillDrawObjectFields(clone);
            return clone;
        }

        protected void DrawOutline(Graphics g, Pen pen, Brush fill)
        {
            // A single point has no segment to draw, so nothing appears.
            if (pointArray.Count < 2)
                return;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            // A closed shape with exactly two points falls to the else branch and is drawn as an
            // open line.
            if (Closed && pointArray.Count > 2)
            {
                if (fill != null)
                    g.FillPolygon(fill, pointArray.ToArray());
                g.DrawPolygon(pen, pointArray.ToArray());
            }
            else
            {
                g.DrawLines(pen, pointArray.ToArray());
            }
        }

        public override int HandleCount => pointArray.Count;

        public override PointF GetHandle(int handleNumber)
        {
            if (pointArray.Count == 0)
                return PointF.Empty;
            // Out-of-range numbers clamp to the nearest point: with 5 points, handle 0 gives point
            // 1 and handle 9 gives point 5.
            handleNumber = Math.Max(1, Math.Min(pointArray.Count, handleNumber));
            return pointArray[handleNumber - 1];
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (pointArray.Count == 0)
                return;
            handleNumber = Math.Max(1, Math.Min(pointArray.Count, handleNumber));
            pointArray[handleNumber - 1] = point;
        }

        public override void Move(int deltaX, int deltaY)
        {
            int dx = ISurfaceBox != null ? ISurfaceBox.UnscaleScalar(deltaX) : deltaX;
            int dy = ISurfaceBox != null ? ISurfaceBox.UnscaleScalar(deltaY) : deltaY;
            for (int i = 0; i < pointArray.Count; i++)
            {
                // Every point shifts by the same unscaled delta, which keeps the shape and moves
                // it.
                pointArray[i] = new PointF(pointArray[i].X + dx, pointArray[i].Y + dy);
            }
        }

        protected override bool PointInObject(Point point)
        {
            // A closed list has one extra side, from the last point back to the first through the
            // modulo below. With 4 points it checks 0–1, 1–2, 2–3 and 3–0; an open list checks
            // only 0–1, 1–2 and 2–3.
            int sides = Closed ? pointArray.Count : pointArray.Count - 1;
            for (int i = 0; i < sides; i++)
            {
                // Uses the same 4-pixel band as DrawLine.HitTolerance. A closed list with one
                // point tests that point against itself, giving a circle of radius 4.
                if (DrawLine.DistanceToSegment(point, pointArray[i], pointArray[(i + 1) % pointArray.Count]) <= 4)
                    return true;
            }

            if (Closed && pointArray.Count > 2)
            {
                using GraphicsPath path = new GraphicsPath();
                path.AddPolygon(pointArray.ToArray());
                // IsVisible fills the polygon with the path's default fill mode, so a
                // self-crossing outline can leave inner regions that are not hits; edges were
                // already tested above.
                return path.IsVisible(point);
            }

            return false;
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            return GetBoundingBox().IntersectsWith(rectangle);
        }

        public override RectangleF GetBoundingBox()
        {
            if (pointArray.Count == 0)
                return RectangleF.Empty;

            float minX = pointArray.Min(p => p.X), minY = pointArray.Min(p => p.Y);
            float maxX = pointArray.Max(p => p.X), maxY = pointArray.Max(p => p.Y);
            // A single point gives a zero-size box at that point.
            return RectangleF.FromLTRB(minX, minY, maxX, maxY);
        }

        public override RectangleF Rectangle
        {
            get => GetBoundingBox();
            // The setter stores into the field, but the getter always derives the value from the
            // points, so a set value is never read back here.
            set => rectangle = value;
        }

        public override List<PointF> GetPoints()
        {
            // Returns the live list, not a copy; a caller that changes it changes the object.
            return pointArray;
        }
    }

    /// <summary>A freehand stroke in the label pencil style.</summary>
    public class DrawPencil : DrawPointList
    {
        public LabelStyleModel.Pencil labelPencilStyleModel;

        public DrawPencil(ISurfaceBox surfaceBox, int x, int y)
            : base(surfaceBox, DrawClass.Label, DrawToolType.DrawPencil, x, y)
        {
            labelPencilStyleModel = surfaceBox?.GetLabelStyleModel()?.pencilModel;
        }

        public DrawPencil(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawClass.Label, DrawToolType.DrawPencil, points)
        {
            labelPencilStyleModel = parentStyleModel as LabelStyleModel.Pencil;
        }

        /// <summary>
        /// Open, so the stroke never joins its last point to its first and is hit only near its
        /// segments.
        /// </summary>
        protected override bool Closed => false;

        public override void Draw(Graphics g)
        {
            using Pen pen = new Pen(labelPencilStyleModel != null ? Color.FromArgb(labelPencilStyleModel.lineColor) : Color, labelPencilStyleModel?.lineWidth ?? PenWidth);
            if (labelPencilStyleModel != null)
                pen.DashStyle = (DashStyle)labelPencilStyleModel.lineStyle;
            // Round joins keep the many short freehand segments from showing sharp corners at each
            // point.
            pen.LineJoin = LineJoin.Round;
            DrawOutline(g, pen, null);
        }

        public override ParentStyleModel GetStyle()
        {
            return labelPencilStyleModel;
        }
    }

    /// <summary>
    /// A polygon marking a region of the image to blur; it is shown as a dashed outline, and the
    /// host blurs the region.
    /// </summary>
    public class DrawSmudgePolygon : DrawPointList
    {
        public DrawSmudgePolygon(ISurfaceBox surfaceBox, int x, int y)
            : base(surfaceBox, DrawClass.Other, DrawToolType.DrawSmudgePolygon, x, y)
        {
        }

        public DrawSmudgePolygon(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawClass.Other, DrawToolType.DrawSmudgePolygon, points)
        {
        }

        /// <summary>
        /// Closed, so the outline is drawn as a polygon and points inside it count as hits.
        /// </summary>
        protected override bool Closed => true;

        public override void Draw(Graphics g)
        {
            using Pen pen = new Pen(Color, PenWidth) { DashStyle = DashStyle.Dash };
            DrawOutline(g, pen, null);
        }
    }
}
