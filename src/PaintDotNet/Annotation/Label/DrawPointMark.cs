/*
 * Places one point marker on an annotation surface and draws it as a downward arrow, a circle or a
 * downward triangle, chosen by the parsed pointStyle of the PointMark style model. The marker size
 * comes from the document height on every Draw call, and Draw also rewrites rectangle, which
 * HitTest, PointInObject, IntersectsWith and GetBoundingBox rely on. startPoint is the only
 * handle: MoveHandleTo sets it directly, while Move shifts both startPoint and rectangle so hit
 * testing stays in step until the next draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.Enum;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;

namespace PaintDotNet.Annotation.Label
{
    public class DrawPointMark : DrawObject
    {
        private static System.Windows.Forms.Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

        /// <summary>
        /// Supplies pointStyle and pointColor to Draw; the constructor taking only a surfaceBox
        /// does not assign it, so a model must be set before Draw runs.
        /// </summary>
        public PointMark labelPointMarkStyleModel;

        public DrawPointMark(ISurfaceBox surfaceBox)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawPointMark;
            Initialize();
        }

        /// <summary>
        /// Takes the mark position in whole coordinates and reads the point-mark style from the
        /// surface's current label style model.
        /// </summary>
        public DrawPointMark(ISurfaceBox surfaceBox, int x1, int y1)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawPointMark;
            //初始給一個點
            this.startPoint = new PointF(x1, y1);
            //這個需要給進來
            this.labelPointMarkStyleModel = surfaceBox.GetLabelStyleModel().pointMark;
            Initialize();
        }

        //特殊建構子
        public DrawPointMark(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            // Rebuilds a mark from stored data: the style model is cast to PointMark and points[0]
            // becomes the position, so an empty list throws; unlike the other constructors this
            // one does not call Initialize.
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawPointMark;
            this.ISurfaceBox = surfaceBox;
            labelPointMarkStyleModel = (PointMark)parentStyleModel;
            startPoint = points[0];
        }

        //功能
        public override DrawObject Clone()
        {
            // Builds through the surfaceBox-only constructor, then assigns position, the last
            // drawn rectangle and this mark's style model before FillDrawObjectFields fills the
            // base fields.
            DrawPointMark drawPointMark = new DrawPointMark(this.ISurfaceBox);
            drawPointMark.objectType = DrawClass.Label;
            drawPointMark.drawToolType = DrawToolType.DrawPointMark;
            drawPointMark.ISurfaceBox = this.ISurfaceBox;
            drawPointMark.startPoint = this.startPoint;
            drawPointMark.rectangle = this.rectangle;
            drawPointMark.labelPointMarkStyleModel = this.labelPointMarkStyleModel;
            FillDrawObjectFields(drawPointMark);
            return drawPointMark;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // Works like Clone(), but the copy is bound to the given surface instead of this one.
            DrawPointMark drawPointMark = new DrawPointMark(surfaceBox);
            drawPointMark.objectType = DrawClass.Label;
            drawPointMark.drawToolType = DrawToolType.DrawPointMark;
            drawPointMark.ISurfaceBox = surfaceBox;
            drawPointMark.startPoint = this.startPoint;
            drawPointMark.rectangle = this.rectangle;
            drawPointMark.labelPointMarkStyleModel = this.labelPointMarkStyleModel;
            FillDrawObjectFields(drawPointMark);
            return drawPointMark;
        }

        public override void Draw(Graphics g)
        {
            //畫布的寬高
            SizeF documentSize = this.ISurfaceBox.GetDocumentSize();

            //標記大小
            int size = Convert.ToInt32(documentSize.Height / 40);

            //經由外部傳入樣式和顏色
            string pointStyle = labelPointMarkStyleModel.pointStyle;
            // pointColor is a packed ARGB int, so its alpha byte applies to the marker too.
            Color pointColor = Color.FromArgb(labelPointMarkStyleModel.pointColor);

            // size is the document height / 40 rounded by Convert.ToInt32; e.g. an 800-high
            // document gives size 20 and a pen width of 4, since 20 / 5 is integer division.
            Pen pen = new Pen(pointColor);
            pen.Width = size / 5;

            g.SmoothingMode = SmoothingMode.AntiAlias;

            // int.Parse throws on a non-numeric pointStyle; a number matching none of the three
            // cases draws nothing and leaves rectangle as it was.
            switch ((SomeStyle)System.Enum.ToObject(typeof(SomeStyle), int.Parse(pointStyle)))
            {
                case SomeStyle.Arrow:
                    // The arrow line runs from startPoint down by size with the arrowhead on its
                    // lower end, so the box starts at startPoint.Y instead of centring on it; e.g.
                    // size 20 at (100, 50) gives the box (90, 50, 20, 20).
                    rectangle.X = startPoint.X - (size / 2);
                    rectangle.Y = startPoint.Y;
                    rectangle.Width = size;
                    rectangle.Height = size;
                    pen.EndCap = LineCap.ArrowAnchor;
                    g.DrawLine(pen, new PointF(startPoint.X, startPoint.Y), new PointF(startPoint.X, startPoint.Y + size));
                    break;
                case SomeStyle.Dot:
                    // Dot and triangle centre a size-by-size box on startPoint, and the shape is
                    // drawn inside that box.
                    rectangle.X = startPoint.X - (size / 2);
                    rectangle.Y = startPoint.Y - (size / 2);
                    rectangle.Width = size;
                    rectangle.Height = size;
                    g.DrawEllipse(pen, rectangle);
                    break;
                case SomeStyle.Triangle:
                    rectangle.X = startPoint.X - (size / 2);
                    rectangle.Y = startPoint.Y - (size / 2);
                    rectangle.Width = size;
                    rectangle.Height = size;
                    // Top-left, top-right and bottom-middle corners of the box give a triangle
                    // pointing down.
                    PointF p1 = new PointF(rectangle.X, rectangle.Y);
                    PointF p2 = new PointF(rectangle.Right, rectangle.Top);
                    PointF p3 = new PointF(rectangle.X + rectangle.Width / 2, rectangle.Bottom);
                    PointF[] p = { p1, p2, p3 };
                    g.DrawPolygon(pen, p);
                    break;
            }

            //釋放資源
            pen.Dispose();
        }

        //介面上的手把個數
        public override int HandleCount
        {
            get
            {
                return 1;
            }
        }

        //得到第index的該物件point
        public override PointF GetHandle(int handleNumber)
        {
            // There is only one handle, so handleNumber is ignored and the mark position is
            // returned.
            return startPoint;
        }

        //有無按到我?(當輪到我畫上去時才會有效!)
        public override int HitTest(Point point)
        {
            // Returns the handle number when selected and the point lies on a handle, 0 when it
            // lies inside rectangle, otherwise -1; handles are tested first so they take priority
            // over the body.
            if (Selected)
            {
                for (int n = 1; n <= HandleCount; n++)
                {
                    if (GetHandleRectangle(n).Contains(point))
                        return n;
                }
            }

            if (PointInObject(point))
                return 0;

            return -1;
        }

        //判斷point在不在我這個物件內部(通常指在矩形內部區域)
        protected override bool PointInObject(Point point)
        {
            // rectangle changes only in Draw and Move, so a hit matches the box from the most
            // recent of those calls.
            return rectangle.Contains(point);
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            return this.Rectangle.IntersectsWith(rectangle);
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return Cursors.Default;
        }

        //直接拖動手把
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // Only startPoint changes here; rectangle catches up at the next Draw.
            this.startPoint = point;
        }

        //使用快捷鍵拖動
        //當下"相對於"原來的座標透過方向鍵來移動物件他會及時輸出deltaX和deltaY
        public override void Move(int deltaX, int deltaY)
        {
            // Both deltas pass through UnscaleScalar before use, and rectangle moves by the same
            // amounts so hit testing matches the new position without a redraw.
            int deltaXZoom = ISurfaceBox.UnscaleScalar(deltaX);
            int deltaYZoom = ISurfaceBox.UnscaleScalar(deltaY);
            startPoint.X += deltaXZoom;
            startPoint.Y += deltaYZoom;
            rectangle.X += deltaXZoom;
            rectangle.Y += deltaYZoom;
        }

        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        public override List<PointF> GetPoints()
        {
            // A single-entry list, matching what the points-taking constructor reads back as
            // points[0].
            List<PointF> points = new List<PointF>();
            points.Add(startPoint);
            return points;
        }

        //得到想要的Model類型
        public override ParentStyleModel GetStyle()
        {
            return this.labelPointMarkStyleModel;
        }

    }
}
