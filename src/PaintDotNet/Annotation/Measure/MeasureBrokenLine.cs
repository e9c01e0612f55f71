/*
 * Measures a polyline of clicked points: its total length in pixels, that length scaled by
 * unitLength into the current unit, and its segment count. Objects are made either from a first
 * click or from saved points. Each GetData call refills the shared data dictionary.
 */
namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// A broken line through the clicked points: its total length and its number of segments.
    /// </summary>
    public class MeasureBrokenLine : MeasurePointList
    {
        public MeasureBrokenLine(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureBrokenLine)
        {
            // The style comes from the surface's measure settings and stays null when there is no
            // surface or no settings. The first point is added only when clone is true.
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureBrokenLine;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureBrokenLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureBrokenLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            // Objects restored from saved points start with pointChange false.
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
            // The segment count is the number of points minus one, floored at 0 so that an empty
            // list gives 0 rather than -1; four points give 3.
            SetData(MeasureAttributes.NumberOfSegments, Math.Max(0, pointArray.Count - 1));
            return data;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // MemberwiseClone copies fields shallowly, so the copy's pointArray still refers to
            // this object's list when the copy is handed to ClonePoints with the target surface.
            return ClonePoints((MeasureBrokenLine)MemberwiseClone(), surfaceBox);
        }
    }
}
