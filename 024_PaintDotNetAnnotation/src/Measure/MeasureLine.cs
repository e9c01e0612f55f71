namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// A straight measuring line from handle 1 to handle 2; its length is the distance between
    /// them, in pixels and in the current unit.
    /// </summary>
    public class MeasureLine : MeasurePointList
    {
        private MeasureStyleModel.MeasureLine measureStyleModel;

        public MeasureLine(ISurfaceBox surfaceBox, Point start, Point end)
            : base(surfaceBox, DrawToolType.MeasureLine)
        {
            measureStyleModel = surfaceBox?.GetMeasureStyleModel()?.measureLine;
            pointArray.Add(start);
            pointArray.Add(end);
        }

        public MeasureLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureLine)
        {
            measureStyleModel = parentStyleModel as MeasureStyleModel.MeasureLine;
            pointArray.AddRange(points.Take(2));
            pointChange = false;
        }

        protected override int LineColor => measureStyleModel?.lineColor ?? Color.ToArgb();
        protected override int LineWidth => measureStyleModel?.lineWidth ?? PenWidth;
        protected override int LineStyle => measureStyleModel?.lineStyle ?? 0;
        protected override int TextColor => measureStyleModel?.textColor ?? Color.ToArgb();
        protected override string FontName => measureStyleModel?.font;
        protected override int FontSize => measureStyleModel?.fontSize ?? 0;

        /// <summary>Length in pixels.</summary>
        public double PixelLength => PolylineLength();

        /// <summary>Length in the current unit.</summary>
        public double PhysicalLength => PixelLength * unitLength;

        protected override string GetMeasureText()
        {
            return Format(PhysicalLength) + unit;
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            SetData(MeasureAttributes.PixelLength, Math.Round(PixelLength, decimalPlaces));
            SetData(MeasureAttributes.PhysicalLength, Format(PhysicalLength));
            return data;
        }

        public override ParentStyleModel GetStyle()
        {
            return measureStyleModel;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            MeasureLine clone = (MeasureLine)MemberwiseClone();
            return ClonePoints(clone, surfaceBox);
        }
    }
}
