/*
 * Defines three label shapes built on the ellipse and rectangle labels. The circle keeps its box
 * square, both when it is created and after every handle drag. It draws with a circle style taken
 * from the surface when one exists. The two blur-region shapes draw a dashed outline with the
 * object's own colour and pen width and report no style model, so their drawing never depends on
 * style settings.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// A circle label: an ellipse whose box stays square. Dragging a corner keeps the opposite
    /// corner and takes the larger of the two sides.
    /// </summary>
    public class DrawCircle : DrawEllipse
    {
        /// <summary>
        /// Null when the constructor got no surface or the surface had no label style; Draw and
        /// GetStyle both handle that case.
        /// </summary>
        public LabelStyleModel.CircleModel labelCircleStyleModel;

        /// <summary>
        /// Both sides become the larger of width and height before the base constructor sees them,
        /// e.g. 40 by 25 becomes 40 by 40.
        /// </summary>
        public DrawCircle(ISurfaceBox surfaceBox, int x, int y, int width, int height)
            : base(surfaceBox, x, y, Math.Max(width, height), Math.Max(width, height))
        {
            drawToolType = DrawToolType.DrawCircle;
            labelCircleStyleModel = surfaceBox?.GetLabelStyleModel()?.circleModel;
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            // The base moves the handle first, and its result is then squared. Each side keeps its
            // sign, so a box dragged past its opposite corner stays flipped the same way.
            base.MoveHandleTo(point, handleNumber);
            float side = Math.Max(Math.Abs(rectangle.Width), Math.Abs(rectangle.Height));
            float width = rectangle.Width < 0 ? -side : side;
            float height = rectangle.Height < 0 ? -side : side;

            // The side or corner opposite the handle stays where it was.
            float left = rectangle.X, top = rectangle.Y;
            // Handles 1, 7 and 8 keep the right edge, handles 1, 2 and 3 keep the bottom edge, and
            // all other handles keep the left and top. Example: if handle 1 leaves (10,10,30,50),
            // the side is 50, left becomes 40 - 50 = -10 and top becomes 60 - 50 = 10, so the
            // corner (40,60) stays put.
            if (handleNumber == 1 || handleNumber == 7 || handleNumber == 8)
                left = rectangle.Right - width;
            if (handleNumber == 1 || handleNumber == 2 || handleNumber == 3)
                top = rectangle.Bottom - height;
            rectangle = new RectangleF(left, top, width, height);
        }

        public override void Draw(Graphics g)
        {
            Rectangle r = GetNormalizedRectangle(Rectangle);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Fill is painted only when a style exists. Without one, only the outline is drawn,
            // with the pen from CreatePen(0, 0, 0, false).
            if (labelCircleStyleModel != null)
            {
                using SolidBrush brush = new SolidBrush(Color.FromArgb(labelCircleStyleModel.fillColor));
                g.FillEllipse(brush, r);
            }

            using Pen pen = labelCircleStyleModel != null
                ? CreatePen(labelCircleStyleModel.lineColor, labelCircleStyleModel.lineWidth, labelCircleStyleModel.lineStyle, true)
                : CreatePen(0, 0, 0, false);
            g.DrawEllipse(pen, r);
        }

        public override ParentStyleModel GetStyle()
        {
            return labelCircleStyleModel;
        }
    }

    /// <summary>A rectangle marking a region of the image to blur, shown as a dashed outline.</summary>
    public class DrawSmudgeRectangle : DrawRectangle
    {
        public DrawSmudgeRectangle(ISurfaceBox surfaceBox, int x, int y, int width, int height)
            : base(surfaceBox, x, y, width, height)
        {
            // These are set after the base constructor runs, so these values replace any the base
            // assigned.
            objectType = DrawClass.Other;
            drawToolType = DrawToolType.DrawSmudgeRectangle;
        }

        /// <summary>
        /// Uses the object's own Color and PenWidth rather than a style model, which is why
        /// GetStyle returns null.
        /// </summary>
        public override void Draw(Graphics g)
        {
            using Pen pen = new Pen(Color, PenWidth) { DashStyle = DashStyle.Dash };
            g.DrawRectangle(pen, GetNormalizedRectangle(Rectangle));
        }

        public override ParentStyleModel GetStyle()
        {
            return null;
        }
    }

    /// <summary>An ellipse marking a region of the image to blur, shown as a dashed outline.</summary>
    public class DrawSmudgeEllipse : DrawEllipse
    {
        public DrawSmudgeEllipse(ISurfaceBox surfaceBox, int x, int y, int width, int height)
            : base(surfaceBox, x, y, width, height)
        {
            objectType = DrawClass.Other;
            drawToolType = DrawToolType.DrawSmudgeEllipse;
        }

        public override void Draw(Graphics g)
        {
            using Pen pen = new Pen(Color, PenWidth) { DashStyle = DashStyle.Dash };
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawEllipse(pen, GetNormalizedRectangle(Rectangle));
        }

        public override ParentStyleModel GetStyle()
        {
            return null;
        }
    }
}
