/*
 * Three decorated variants of DrawLine that keep its points, handles, movement and hit test and
 * change only how the line is drawn. Each reads its own style model from the surface box and
 * passes it to the inherited LinePen, so a missing style falls back to the object's colour and
 * width. The segment variant adds perpendicular end bars, and the arrow variants set GDI+ arrow
 * caps on the pen.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>A line segment label: a line with a short bar across each end.</summary>
    public class DrawLineSegment : DrawLine
    {
        public LabelStyleModel.LineChildLineSegment labelLineSegmentStyleModel;

        public DrawLineSegment(ISurfaceBox surfaceBox, int x1, int y1, int x2, int y2)
            : base(surfaceBox, x1, y1, x2, y2)
        {
            drawToolType = DrawToolType.DrawLineSegment;
            // The base constructor has already set labelLineStyleModel; the segment style set here
            // is the one Draw and GetStyle use.
            labelLineSegmentStyleModel = surfaceBox?.GetLabelStyleModel()?.lineChildLineSegment;
        }

        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using Pen pen = LinePen(labelLineSegmentStyleModel?.lineColor, labelLineSegmentStyleModel?.lineWidth, labelLineSegmentStyleModel?.lineStyle);
            g.DrawLine(pen, startPoint, endPoint);

            // The end bars are perpendicular to the line, three line widths long on each side.
            double dx = endPoint.X - startPoint.X, dy = endPoint.Y - startPoint.Y;
            double length = Math.Sqrt(dx * dx + dy * dy);
            // A zero-length line has no direction for a perpendicular, so the end bars are
            // skipped; the zero-length line call above has already run.
            if (length == 0)
                return;
            // The half-length never drops below 4. A 1-pixel pen gives max(4,3)=4, and a 2-pixel
            // pen gives 6.
            float half = Math.Max(4, pen.Width * 3);
            // (-dy, dx) is the line's direction turned 90°. For a line from (0,0) to (10,0), nx=0
            // and ny=half, so the bars are vertical.
            float nx = (float)(-dy / length * half), ny = (float)(dx / length * half);
            // The bars are solid even when the line itself is dashed.
            pen.DashStyle = DashStyle.Solid;
            g.DrawLine(pen, startPoint.X - nx, startPoint.Y - ny, startPoint.X + nx, startPoint.Y + ny);
            g.DrawLine(pen, endPoint.X - nx, endPoint.Y - ny, endPoint.X + nx, endPoint.Y + ny);
        }

        public override ParentStyleModel GetStyle()
        {
            return labelLineSegmentStyleModel;
        }
    }

    /// <summary>A line with an arrow head at its end point.</summary>
    public class DrawOneArrowLine : DrawLine
    {
        public LabelStyleModel.OneWayArrow labelOneWayArrowStyleModel;

        public DrawOneArrowLine(ISurfaceBox surfaceBox, int x1, int y1, int x2, int y2)
            : base(surfaceBox, x1, y1, x2, y2)
        {
            drawToolType = DrawToolType.DrawOneArrowLine;
            labelOneWayArrowStyleModel = surfaceBox?.GetLabelStyleModel()?.oneWayArrowModel;
        }

        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using Pen pen = LinePen(labelOneWayArrowStyleModel?.lineColor, labelOneWayArrowStyleModel?.lineWidth, labelOneWayArrowStyleModel?.lineStyle);
            // The cap is added after LinePen, so it keeps the style's colour and dash and is sized
            // in multiples of the pen width.
            pen.CustomEndCap = new AdjustableArrowCap(4, 4);
            g.DrawLine(pen, startPoint, endPoint);
        }

        public override ParentStyleModel GetStyle()
        {
            return labelOneWayArrowStyleModel;
        }
    }

    /// <summary>A line with an arrow head at both ends.</summary>
    public class DrawTwoArrowLine : DrawLine
    {
        public LabelStyleModel.TwoWayArrow labelTwoWayArrowStyleModel;

        public DrawTwoArrowLine(ISurfaceBox surfaceBox, int x1, int y1, int x2, int y2)
            : base(surfaceBox, x1, y1, x2, y2)
        {
            drawToolType = DrawToolType.DrawTwoArrowLine;
            labelTwoWayArrowStyleModel = surfaceBox?.GetLabelStyleModel()?.twoWayArrowModel;
        }

        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using Pen pen = LinePen(labelTwoWayArrowStyleModel?.lineColor, labelTwoWayArrowStyleModel?.lineWidth, labelTwoWayArrowStyleModel?.lineStyle);
            // Caps on both ends with the same size, so the two arrow heads match.
            pen.CustomStartCap = new AdjustableArrowCap(4, 4);
            pen.CustomEndCap = new AdjustableArrowCap(4, 4);
            g.DrawLine(pen, startPoint, endPoint);
        }

        public override ParentStyleModel GetStyle()
        {
            return labelTwoWayArrowStyleModel;
        }
    }
}
