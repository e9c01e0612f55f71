/*
 * Draws an ellipse annotation inside the rectangle it inherits from DrawRectangle, reusing that
 * class's handles, movement and pen building. Draw fills the ellipse and then strokes it, using
 * the oval style model when one is present. The hit test is narrowed from the bounding box to the
 * ellipse equation.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// An ellipse label inscribed in <c>rectangle</c>; handles as for the rectangle. The body is
    /// hit inside the ellipse only.
    /// </summary>
    public class DrawEllipse : DrawRectangle
    {
        /// <summary>
        /// Null when the surface box or its style model is missing, or when the saved style is not
        /// an Oval; Draw then neither fills nor uses a styled pen.
        /// </summary>
        public LabelStyleModel.Oval labelOvalStyleModel;

        public DrawEllipse(ISurfaceBox surfaceBox, int x, int y, int width, int height)
            : base(surfaceBox, x, y, width, height)
        {
            drawToolType = DrawToolType.DrawEllipse;
            // The base constructor has already set the rectangle and the rectangle style; this
            // replaces the tool type and adds the oval style.
            labelOvalStyleModel = surfaceBox?.GetLabelStyleModel()?.ovalModel;
        }

        public DrawEllipse(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, points, null, content)
        {
            drawToolType = DrawToolType.DrawEllipse;
            // The base receives null as its style, so only this oval style is used; an `as` cast
            // that fails leaves it null.
            labelOvalStyleModel = parentStyleModel as LabelStyleModel.Oval;
        }

        public override void Draw(Graphics g)
        {
            Rectangle r = GetNormalizedRectangle(Rectangle);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (labelOvalStyleModel != null)
            {
                using SolidBrush brush = new SolidBrush(Color.FromArgb(labelOvalStyleModel.fillColor));
                // The fill is painted first so that the outline drawn next stays on top of it.
                g.FillEllipse(brush, r);
            }

            using Pen pen = labelOvalStyleModel != null
                ? CreatePen(labelOvalStyleModel.lineColor, labelOvalStyleModel.lineWidth, labelOvalStyleModel.lineStyle, true)
                : CreatePen(0, 0, 0, false);
            g.DrawEllipse(pen, r);
        }

        /// <summary>Inside the ellipse: ((x-cx)/a)^2 + ((y-cy)/b)^2 &lt;= 1.</summary>
        protected override bool PointInObject(Point point)
        {
            RectangleF r = GetBoundingBox();
            // A zero-width or zero-height box would divide by zero below, so it never counts as a
            // hit.
            if (r.Width <= 0 || r.Height <= 0)
                return false;

            // Example: a box at (0,0) of size 100×50 gives a=50 and b=25. The point (90,45) gives
            // x=40 and y=20, so the sum is 0.64+0.64=1.28, which is outside: a corner of the box
            // is not a hit.
            double a = r.Width / 2.0, b = r.Height / 2.0;
            double x = point.X - (r.X + a), y = point.Y - (r.Y + b);
            return (x * x) / (a * a) + (y * y) / (b * b) <= 1.0;
        }

        public override ParentStyleModel GetStyle()
        {
            return labelOvalStyleModel;
        }
    }
}
