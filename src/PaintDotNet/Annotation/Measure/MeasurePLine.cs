namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// Point-to-line distance: the first two points give a line, and the third point's
    /// perpendicular distance to it is measured.
    /// </summary>
    public class MeasurePLine : MeasurePointList
    {
        public MeasurePLine(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasurePLine)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measurePLine;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasurePLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasurePLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>
        /// Distance in pixels from the third point to the line through the first two; 0 until
        /// the three points are placed.
        /// </summary>
        public double PixelDistance => pointArray.Count < 3 ? 0 : PointToLineDistance(pointArray[2], pointArray[0], pointArray[1]);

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
            return ClonePoints((MeasurePLine)MemberwiseClone(), surfaceBox);
        }
    }
}
