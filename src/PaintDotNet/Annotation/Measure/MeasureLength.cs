/*
 * Measures the length along the clicked points, in pixels and in the current unit; unlike the
 * broken line, it records no segment count. Objects start from one click or from saved points.
 * Each GetData call refills the shared data dictionary.
 */
namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// The length of the line through the clicked points, in pixels and in the current unit.
    /// </summary>
    public class MeasureLength : MeasurePointList
    {
        public MeasureLength(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureLength)
        {
            // The style is null when there is no surface or no measure style. The starting point
            // is added only when clone is true.
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureLength;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureLength(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureLength)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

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
            // Rounding affects only the stored number and leaves PixelLength itself unrounded;
            // e.g. 12.3456 with decimalPlaces 2 is stored as 12.35.
            SetData(MeasureAttributes.PixelLength, Math.Round(PixelLength, decimalPlaces));
            SetData(MeasureAttributes.PhysicalLength, Format(PhysicalLength));
            return data;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // The shallow copy still shares this object's point list when it is passed to
            // ClonePoints.
            return ClonePoints((MeasureLength)MemberwiseClone(), surfaceBox);
        }
    }
}
