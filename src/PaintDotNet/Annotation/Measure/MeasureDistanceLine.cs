/*
 * Measures the straight distance between two points, given at creation or restored from saved
 * points, in pixels and in the current unit. The pixel distance is 0 until two points exist.
 * GetData refills the shared data dictionary from it.
 */
namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// The straight distance between two points, in pixels and in the current unit.
    /// </summary>
    public class MeasureDistanceLine : MeasurePointList
    {
        public MeasureDistanceLine(ISurfaceBox surfaceBox, PointF start, PointF end)
            : base(surfaceBox, DrawToolType.MeasureDistanceLine)
        {
            // Only this constructor reads the style from the surface; the restoring constructor
            // takes the saved style as given.
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureDistanceLine;
            pointArray.Add(start);
            pointArray.Add(end);
        }

        public MeasureDistanceLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureDistanceLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>Distance in pixels.</summary>
        public double PixelDistance => pointArray.Count < 2 ? 0 : Distance(pointArray[0], pointArray[1]);

        /// <summary>Distance in the current unit.</summary>
        public double PhysicalDistance => PixelDistance * unitLength;

        protected override string GetMeasureText()
        {
            return Format(PhysicalDistance) + unit;
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            SetData(MeasureAttributes.PixelDistance, Math.Round(PixelDistance, decimalPlaces));
            // The pixel distance is stored rounded to decimalPlaces, and the physical one goes
            // through Format. For example, 50 pixels at unitLength 0.2 give 10 before formatting.
            SetData(MeasureAttributes.PhysicalDistance, Format(PhysicalDistance));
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
            return ClonePoints((MeasureDistanceLine)MemberwiseClone(), surfaceBox);
        }
    }
}
