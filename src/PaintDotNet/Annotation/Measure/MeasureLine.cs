/*
 * Measures a straight line between two handles, in pixels and in the current unit. Both
 * constructors leave exactly two points when given at least two. GetData refills the shared data
 * dictionary from PolylineLength over those points.
 */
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
        /// <summary>
        /// Takes integer points, which convert to PointF as they are added.
        /// </summary>
        public MeasureLine(ISurfaceBox surfaceBox, Point start, Point end)
            : base(surfaceBox, DrawToolType.MeasureLine)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureLine;
            pointArray.Add(start);
            pointArray.Add(end);
        }

        public MeasureLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureLine)
        {
            styleModel = parentStyleModel;
            // Only the first two saved points are kept; any further ones are dropped.
            pointArray.AddRange(points.Take(2));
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
            MeasureLine clone = (MeasureLine)MemberwiseClone();
            // The shallow copy still shares this object's point list when it is passed to
            // ClonePoints.
            return ClonePoints(clone, surfaceBox);
        }
    }
}
