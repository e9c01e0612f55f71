namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// A vertical measuring line: the second end keeps the first end's X, and the length is the
    /// vertical distance between the ends.
    /// </summary>
    public class MeasureVLine : MeasurePointList
    {
        public MeasureVLine(ISurfaceBox surfaceBox, Point start, Point end)
            : base(surfaceBox, DrawToolType.MeasureVLine)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureVLine;
            pointArray.Add(start);
            pointArray.Add(end);
        }

        public MeasureVLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureVLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>The ends stay on one vertical line: moving a handle moves only its Y.</summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (pointArray.Count < 2)
            {
                base.MoveHandleTo(point, handleNumber);
                return;
            }

            int index = handleNumber <= 1 ? 0 : 1;
            PointF p = pointArray[index];
            p.Y = point.Y;
            pointArray[index] = p;
        }

        /// <summary>Length in pixels, along the vertical axis.</summary>
        public double PixelLength => pointArray.Count < 2 ? 0 : Math.Abs(pointArray[1].Y - pointArray[0].Y);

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
            return ClonePoints((MeasureVLine)MemberwiseClone(), surfaceBox);
        }
    }
}
