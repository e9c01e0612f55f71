/*
 * Measures a line made of horizontal and vertical segments. Dragging a handle moves one point and
 * snaps it to the horizontal or vertical through the point before it. The total length and the
 * segment count then come from the points. Label rectangles live in a separate list, which Clone
 * copies so the two objects never share it.
 */
namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// A line of horizontal and vertical segments: a point moved by its handle snaps to the
    /// horizontal or the vertical through the point before it, whichever is nearer, and the
    /// segments' lengths are measured.
    /// </summary>
    public class MeasureMulHVLine : MeasurePointList
    {
        /// <summary>Places of the value labels, kept by the tool as it adds points.</summary>
        public List<RectangleF> RectangleFList = new List<RectangleF>();

        public MeasureMulHVLine(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureMulHVLine)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureMulHVLine;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureMulHVLine(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureMulHVLine)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        public override void MoveHandleTo(Point point, int handleNumber)
        {
            if (pointArray.Count == 0)
                return;

            // handleNumber is clamped into 1..Count and then made zero-based. With 3 points,
            // handle 7 gives index 2 and handle 0 gives index 0.
            int index = Math.Max(1, Math.Min(pointArray.Count, handleNumber)) - 1;
            PointF p = point;
            // The first point has no predecessor, so it moves freely.
            if (index > 0)
            {
                PointF previous = pointArray[index - 1];
                // The larger offset decides the direction, and a tie goes horizontal. With the
                // previous point at (10,10) and a drag to (50,20), 40 ≥ 10, so the point becomes
                // (50,10).
                if (Math.Abs(p.X - previous.X) >= Math.Abs(p.Y - previous.Y))
                    p.Y = previous.Y;
                else
                    p.X = previous.X;
            }

            // Only this point changes; the point after it stays where it was.
            pointArray[index] = p;
        }

        /// <summary>Total length in pixels.</summary>
        public double PixelLength => PolylineLength();

        public double PhysicalLength => PixelLength * unitLength;

        protected override string GetMeasureText()
        {
            return Format(PhysicalLength) + unit;
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            // An empty list gives 0 segments rather than -1.
            SetData(MeasureAttributes.NumberOfSegments, Math.Max(0, pointArray.Count - 1));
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
            MeasureMulHVLine clone = ClonePoints((MeasureMulHVLine)MemberwiseClone(), surfaceBox);
            // MemberwiseClone would leave the list shared, so a fresh copy keeps the clone's label
            // places independent.
            clone.RectangleFList = new List<RectangleF>(RectangleFList);
            return clone;
        }
    }
}
