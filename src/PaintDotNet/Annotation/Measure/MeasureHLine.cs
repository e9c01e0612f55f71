namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// A horizontal measuring line: the second end keeps the first end's Y, and the length is the
    /// horizontal distance between the ends.
    /// </summary>
    public class MeasureHLine : MeasurePointList
    {
        public MeasureHLine(ISurfaceBox surfaceBox, Point start, Point end)
            : base(surfaceBox, DrawToolType.MeasureHLine)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureHLine;
            pointArray.Add(start);
            pointArray.Add(end);
        }

        public MeasureHLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureHLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>The ends stay on one horizontal line: moving a handle moves only its X.</summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (pointArray.Count < 2)
            {
                base.MoveHandleTo(point, handleNumber);
                return;
            }

            int index = handleNumber <= 1 ? 0 : 1;
            PointF p = pointArray[index];
            p.X = point.X;
            pointArray[index] = p;
        }

        /// <summary>Length in pixels, along the horizontal axis.</summary>
        public double PixelLength => pointArray.Count < 2 ? 0 : Math.Abs(pointArray[1].X - pointArray[0].X);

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
            return ClonePoints((MeasureHLine)MemberwiseClone(), surfaceBox);
        }
    }
}
