using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Label;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Other
{
    /// <summary>
    /// A line drawn along a polishing scratch to mark it for treatment; handle 1 is the start and
    /// handle 2 the end. It is shown as a dashed line in the object's colour.
    /// </summary>
    public class DrawScratchTreatmentLine : DrawLine
    {
        public DrawScratchTreatmentLine(ISurfaceBox surfaceBox, int x1, int y1, int x2, int y2)
            : base(surfaceBox, x1, y1, x2, y2)
        {
            objectType = DrawClass.Other;
            drawToolType = DrawToolType.DrawScratchTreatmentLine;
        }

        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using Pen pen = new Pen(Color, PenWidth) { DashStyle = DashStyle.Dash };
            g.DrawLine(pen, startPoint, endPoint);
        }

        public override Base.SettingModel.ParentStyleModel GetStyle()
        {
            return null;
        }
    }
}
