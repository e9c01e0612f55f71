namespace PaintDotNet.Annotation.Measure
{
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// Vertical parallel lines: the first two points give the baseline, and each later point a
    /// vertical parallel whose horizontal distance to the first point is measured.
    /// </summary>
    public class MeasureVMulParallelLine : MeasureBaselineDistances
    {
        public MeasureVMulParallelLine(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureVMulParallelLine)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureVMulParallelLine;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureVMulParallelLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureVMulParallelLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        protected override bool AlongX => true;
    }
}
