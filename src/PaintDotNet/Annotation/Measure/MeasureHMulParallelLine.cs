namespace PaintDotNet.Annotation.Measure
{
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// Horizontal parallel lines: the first two points give the baseline, and each later point a
    /// horizontal parallel whose vertical distance to the first point is measured.
    /// </summary>
    public class MeasureHMulParallelLine : MeasureBaselineDistances
    {
        public MeasureHMulParallelLine(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureHMulParallelLine)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureHMulParallelLine;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureHMulParallelLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureHMulParallelLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        protected override bool AlongX => false;
    }
}
