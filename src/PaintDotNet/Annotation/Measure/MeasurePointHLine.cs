namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// Point-to-horizontal-line distance: the first two points give a horizontal line (the tool
    /// keeps the second on the first one's height), and the third point's vertical distance to
    /// it is measured.
    /// </summary>
    public class MeasurePointHLine : MeasurePointList
    {
        public MeasurePointHLine(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasurePointHLine)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measurePointHLine;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasurePointHLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasurePointHLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>Distance in pixels from the third point to the line; 0 until it is placed.</summary>
        public double PixelDistance => pointArray.Count < 3 ? 0 : Math.Abs(pointArray[2].Y - pointArray[0].Y);

        /// <summary>Distance in the current unit.</summary>
        public double PhysicalDistance => PixelDistance * unitLength;

        protected override string GetMeasureText()
        {
            return pointArray.Count < 3 ? null : Format(PhysicalDistance) + unit;
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            SetData(MeasureAttributes.PixelDistance, Math.Round(PixelDistance, decimalPlaces));
            SetData(MeasureAttributes.PhysicalDistance, Format(PhysicalDistance));
            return data;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            return ClonePoints((MeasurePointHLine)MemberwiseClone(), surfaceBox);
        }
    }
}
