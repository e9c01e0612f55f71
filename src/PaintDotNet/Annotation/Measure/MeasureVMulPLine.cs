namespace PaintDotNet.Annotation.Measure
{
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// Vertical point segments: the first two points give the baseline, and each later point gets
    /// a vertical segment to the horizontal through the first point, whose length is measured.
    /// </summary>
    public class MeasureVMulPLine : MeasureBaselineDistances
    {
        public MeasureVMulPLine(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureVMulPLine)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureVMulPLine;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureVMulPLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureVMulPLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        protected override bool AlongX => false;
    }
}
