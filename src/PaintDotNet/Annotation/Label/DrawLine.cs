/*
 * A straight two-point annotation line and the base of the arrow and segment variants. Its state
 * is just startPoint and endPoint, which serve as handles 1 and 2, are shifted together by Move,
 * and give a normalized bounding box. The label line style model supplies colour, width and dash
 * through LinePen, and the object's own Color and PenWidth are used when there is no style. Hit
 * testing measures the distance to the segment with DistanceToSegment, which DrawPointList also
 * uses.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// A straight line label from startPoint (handle 1) to endPoint (handle 2), drawn in the
    /// label's line style. Its body is hit within a band a few pixels wide around the line.
    /// </summary>
    public class DrawLine : DrawObject
    {
        /// <summary>
        /// Static, so the cursor file is loaded once and shared by every line.
        /// </summary>
        private static Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

        /// <summary>Half the width, in pixels, of the band in which the line is hit.</summary>
        protected const int HitTolerance = 4;

        /// <summary>
        /// Null when the surface box or its model is missing; LinePen then uses the object's own
        /// Color and PenWidth.
        /// </summary>
        public LabelStyleModel.LineChildLine labelLineStyleModel;

        public DrawLine(ISurfaceBox surfaceBox, int x1, int y1, int x2, int y2)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawLine;
            ISurfaceBox = surfaceBox;
            labelLineStyleModel = surfaceBox?.GetLabelStyleModel()?.lineChildLine;
            startPoint = new PointF(x1, y1);
            endPoint = new PointF(x2, y2);
            // This constructor runs Initialize after the points are set; the one that rebuilds
            // from saved points does not call it.
            Initialize();
        }

        /// <summary>Rebuilds a saved line from its two points.</summary>
        public DrawLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawLine;
            ISurfaceBox = surfaceBox;
            // A direct cast, so a style of another type throws InvalidCastException, while null
            // passes through.
            labelLineStyleModel = (LabelStyleModel.LineChildLine)parentStyleModel;
            // The list needs at least two entries, or the indexer throws; any entries after the
            // second are ignored.
            startPoint = points[0];
            endPoint = points[1];
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // MemberwiseClone copies the PointF values, so the clone's points are independent, but
            // it shares the same style model object.
            DrawLine clone = (DrawLine)MemberwiseClone();
            clone.ISurfaceBox = surfaceBox;
            FillDrawObjectFields(clone);
            return clone;
        }

        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using Pen pen = LinePen(labelLineStyleModel?.lineColor, labelLineStyleModel?.lineWidth, labelLineStyleModel?.lineStyle);
            g.DrawLine(pen, startPoint, endPoint);
        }

        /// <summary>A pen in the style's colour, width and dash, or the object's own colour and width without a style.</summary>
        protected Pen LinePen(int? lineColor, int? lineWidth, int? lineStyle)
        {
            // Each null argument falls back on its own: a style with a colour but no width still
            // gets the style colour with PenWidth.
            Pen pen = new Pen(lineColor.HasValue ? Color.FromArgb(lineColor.Value) : Color, lineWidth ?? PenWidth);
            if (lineStyle.HasValue)
                pen.DashStyle = (DashStyle)lineStyle.Value;
            return pen;
        }

        public override int HandleCount => 2;

        public override PointF GetHandle(int handleNumber)
        {
            // Any number other than 1, including 0 or 3, returns the end point.
            return handleNumber == 1 ? startPoint : endPoint;
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return handleCursor;
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Likewise, every handle number except 1 moves the end point. The point is used as
            // given, without the UnscaleScalar applied in Move.
            if (handleNumber == 1)
                startPoint = point;
            else
                endPoint = point;
        }

        public override void Move(int deltaX, int deltaY)
        {
            // The deltas pass through UnscaleScalar only when a surface box is attached; without
            // one they are applied as given.
            int dx = ISurfaceBox != null ? ISurfaceBox.UnscaleScalar(deltaX) : deltaX;
            int dy = ISurfaceBox != null ? ISurfaceBox.UnscaleScalar(deltaY) : deltaY;
            startPoint = new PointF(startPoint.X + dx, startPoint.Y + dy);
            endPoint = new PointF(endPoint.X + dx, endPoint.Y + dy);
        }

        protected override bool PointInObject(Point point)
        {
            return DistanceToSegment(point, startPoint, endPoint) <= HitTolerance;
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            return GetBoundingBox().IntersectsWith(rectangle);
        }

        public override RectangleF GetBoundingBox()
        {
            // Normalized, so a line drawn right to left or bottom to top still gives a box with
            // non-negative size.
            return GetNormalizedRectangle(startPoint, endPoint);
        }

        public override List<PointF> GetPoints()
        {
            return new List<PointF> { startPoint, endPoint };
        }

        public override ParentStyleModel GetStyle()
        {
            return labelLineStyleModel;
        }

        /// <summary>Distance from a point to the segment a-b.</summary>
        internal static double DistanceToSegment(PointF p, PointF a, PointF b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double lengthSquared = dx * dx + dy * dy;
            // t is where the perpendicular from p meets the infinite line, as a fraction of a→b. A
            // zero-length segment forces t=0, so the distance is measured to a.
            double t = lengthSquared == 0 ? 0 : ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / lengthSquared;
            // Clamping keeps the nearest point on the segment. Example: a=(0,0), b=(10,0),
            // p=(15,4) gives t=1.5, which clamps to 1, so the nearest point is (10,0) and the
            // distance is √(25+16)≈6.4.
            t = Math.Max(0, Math.Min(1, t));
            double x = a.X + t * dx - p.X;
            double y = a.Y + t * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }
    }
}
