/*
 * A rectangle annotation and the base of DrawEllipse. All its geometry lives in the inherited
 * rectangle field, which may hold negative width or height while it is being dragged. Handles,
 * MoveHandleTo and GetPoints read the raw edges, while drawing, hit testing and the bounding box
 * normalize first. CreatePen is the shared pen builder that the ellipse also uses, and it draws
 * from the polygon-rectangle style when one exists.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// A rectangle label kept in <c>rectangle</c>, with eight resize handles numbered clockwise
    /// from the top-left corner (1) to the middle of the left side (8); handle 5 is the
    /// bottom-right corner, the one the tools drag while drawing.
    /// </summary>
    public class DrawRectangle : DrawObject
    {
        /// <summary>
        /// Used only for handle numbers outside 1–8; the eight real handles get the standard resize
        /// cursors.
        /// </summary>
        private static Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

        /// <summary>
        /// Null when the surface box or its model is missing; Draw then skips the fill and uses the
        /// unstyled pen.
        /// </summary>
        public LabelStyleModel.PolygonRectangle labelRectStyleModel;

        public DrawRectangle(ISurfaceBox surfaceBox, int x, int y, int width, int height)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawRectangle;
            ISurfaceBox = surfaceBox;
            labelRectStyleModel = surfaceBox?.GetLabelStyleModel()?.polygonRectangle;
            // The width and height are stored as given. A negative value from dragging up or left
            // is allowed and is normalized on use.
            rectangle = new RectangleF(x, y, width, height);
            Initialize();
        }

        /// <summary>Rebuilds a saved rectangle from its top-left and bottom-right points.</summary>
        public DrawRectangle(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawRectangle;
            ISurfaceBox = surfaceBox;
            labelRectStyleModel = parentStyleModel as LabelStyleModel.PolygonRectangle;
            // The size is the difference between the two points, so a pair saved with the corners
            // reversed gives a negative size, just as GetPoints can produce.
            rectangle = new RectangleF(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            DrawRectangle clone = (DrawRectangle)MemberwiseClone();
            clone.ISurfaceBox = surfaceBox;
            FillDrawObjectFields(clone);
            return clone;
        }

        /// <summary>Line colour, width and dash style, from the style model when there is one.</summary>
        protected Pen CreatePen(int lineColor, int lineWidth, int lineStyle, bool hasStyle)
        {
            // When hasStyle is false, the other three arguments are ignored and the object's own
            // Color and PenWidth are used.
            Pen pen = new Pen(hasStyle ? Color.FromArgb(lineColor) : Color, hasStyle ? lineWidth : PenWidth);
            if (hasStyle)
                pen.DashStyle = (DashStyle)lineStyle;
            return pen;
        }

        public override void Draw(Graphics g)
        {
            // Drawing uses the normalized rectangle, so a rectangle with a negative size still
            // draws in the right place.
            Rectangle r = GetNormalizedRectangle(Rectangle);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (labelRectStyleModel != null)
            {
                using SolidBrush brush = new SolidBrush(Color.FromArgb(labelRectStyleModel.fillColor));
                g.FillRectangle(brush, r);
            }

            using Pen pen = labelRectStyleModel != null
                ? CreatePen(labelRectStyleModel.lineColor, labelRectStyleModel.lineWidth, labelRectStyleModel.lineStyle, true)
                : CreatePen(0, 0, 0, false);
            g.DrawRectangle(pen, r);
        }

        public override int HandleCount => 8;

        public override PointF GetHandle(int handleNumber)
        {
            // The handles come from the raw field and are not normalized. Example: for (10,20)
            // with size 40×30, handle 2 is (30,20), handle 5 is (50,50) and handle 8 is (10,35).
            float x = rectangle.X, y = rectangle.Y;
            float xCenter = rectangle.X + rectangle.Width / 2;
            float yCenter = rectangle.Y + rectangle.Height / 2;
            float right = rectangle.Right, bottom = rectangle.Bottom;

            switch (handleNumber)
            {
                case 1: return new PointF(x, y);
                case 2: return new PointF(xCenter, y);
                case 3: return new PointF(right, y);
                case 4: return new PointF(right, yCenter);
                case 5: return new PointF(right, bottom);
                case 6: return new PointF(xCenter, bottom);
                case 7: return new PointF(x, bottom);
                case 8: return new PointF(x, yCenter);
                // Unknown numbers fall back to the top-left corner.
                default: return new PointF(x, y);
            }
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            // Opposite handles share a cursor because they resize along the same axis: the corners
            // along a diagonal, the middle handles along one axis.
            switch (handleNumber)
            {
                case 1:
                case 5:
                    return Cursors.SizeNWSE;
                case 2:
                case 6:
                    return Cursors.SizeNS;
                case 3:
                case 7:
                    return Cursors.SizeNESW;
                case 4:
                case 8:
                    return Cursors.SizeWE;
                default:
                    return handleCursor;
            }
        }

        /// <summary>Moves the sides that the handle touches; the opposite sides stay.</summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            float left = rectangle.Left, top = rectangle.Top, right = rectangle.Right, bottom = rectangle.Bottom;

            // Example: with left 10, top 20, right 50 and bottom 50, dragging handle 5 to (70,60)
            // gives a rectangle at (10,20) of size 60×40. Any unknown handle number leaves all
            // four edges unchanged.
            switch (handleNumber)
            {
                case 1: left = point.X; top = point.Y; break;
                case 2: top = point.Y; break;
                case 3: right = point.X; top = point.Y; break;
                case 4: right = point.X; break;
                case 5: right = point.X; bottom = point.Y; break;
                case 6: bottom = point.Y; break;
                case 7: left = point.X; bottom = point.Y; break;
                case 8: left = point.X; break;
            }

            // FromLTRB accepts a right edge left of the left one, which gives a negative width
            // that stays until Normalize runs.
            rectangle = RectangleF.FromLTRB(left, top, right, bottom);
        }

        public override void Move(int deltaX, int deltaY)
        {
            int dx = ISurfaceBox != null ? ISurfaceBox.UnscaleScalar(deltaX) : deltaX;
            int dy = ISurfaceBox != null ? ISurfaceBox.UnscaleScalar(deltaY) : deltaY;
            // Only the position moves, so the size, including any negative size, is kept.
            rectangle.X += dx;
            rectangle.Y += dy;
        }

        public override void Normalize()
        {
            // After this, the raw field matches GetBoundingBox, and handle 1 is again the top-left
            // corner.
            rectangle = GetNormalizedRectangle(rectangle);
        }

        protected override bool PointInObject(Point point)
        {
            // RectangleF.Contains includes the left and top edges but not the right and bottom
            // ones.
            return GetBoundingBox().Contains(point);
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            return GetBoundingBox().IntersectsWith(rectangle);
        }

        public override RectangleF GetBoundingBox()
        {
            return GetNormalizedRectangle(rectangle);
        }

        public override List<PointF> GetPoints()
        {
            // Uses the raw edges, so a rectangle with a negative size keeps its orientation when
            // saved and rebuilt through the points constructor.
            return new List<PointF> { new PointF(rectangle.Left, rectangle.Top), new PointF(rectangle.Right, rectangle.Bottom) };
        }

        public override ParentStyleModel GetStyle()
        {
            return labelRectStyleModel;
        }
    }
}
