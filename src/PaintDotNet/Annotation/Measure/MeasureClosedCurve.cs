/*
 * Measures a closed curve through clicked points: the area of the polygon through them and the
 * perimeter including the closing side, each in pixels and in the current unit. Draw falls back to
 * the base drawing until three points exist. After that it draws a smooth closed curve and places
 * the area text at the last point. GetData fills the shared dictionary after SetCommonData.
 */
namespace PaintDotNet.Annotation.Measure
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PaintDotNet.Annotation.Enum;
    using PaintDotNet.Base.SettingModel;

    /// <summary>
    /// A closed curve through the clicked points: its enclosed area (of the polygon through the
    /// points) and its perimeter. The physical area takes the square of the pixel length.
    /// </summary>
    public class MeasureClosedCurve : MeasurePointList
    {
        public MeasureClosedCurve(ISurfaceBox surfaceBox, int x, int y, bool clone)
            : base(surfaceBox, DrawToolType.MeasureClosedCurve)
        {
            styleModel = surfaceBox?.GetMeasureStyleModel()?.measureClosedCurve;
            if (clone)
                pointArray.Add(new PointF(x, y));
        }

        public MeasureClosedCurve(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
            : base(surfaceBox, DrawToolType.MeasureClosedCurve)
        {
            styleModel = parentStyleModel;
            pointArray.AddRange(points);
            pointChange = false;
        }

        /// <summary>
        /// Tells the base class that this shape is closed.
        /// </summary>
        protected override bool Closed => true;

        /// <summary>Area in square pixels.</summary>
        public double PixelArea => PolygonArea();

        /// <summary>Area in the current unit squared.</summary>
        public double PhysicalArea => PixelArea * unitLength * unitLength;

        /// <summary>Perimeter in pixels, the closing side included.</summary>
        public double PixelCircumference => pointArray.Count < 2 ? 0 : PolylineLength() + Distance(pointArray[pointArray.Count - 1], pointArray[0]);

        public override void Draw(Graphics g)
        {
            // Fewer than three points enclose nothing, so the base drawing is used until then.
            if (pointArray.Count < 3)
            {
                base.Draw(g);
                return;
            }

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // Pen width is at least 1. LineStyle is cast straight to DashStyle, so it must hold a
            // DashStyle value.
            using (Pen pen = new Pen(Color.FromArgb(LineColor), Math.Max(1, LineWidth)))
            {
                pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)LineStyle;
                g.DrawClosedCurve(pen, pointArray.ToArray());
            }

            using Font font = new Font(string.IsNullOrEmpty(FontName) ? FontFamily.GenericSansSerif.Name : FontName, FontSize > 0 ? FontSize : 9);
            using SolidBrush brush = new SolidBrush(Color.FromArgb(TextColor));
            // The font falls back to the generic sans serif family and size 9 when unset. The text
            // is anchored at the last point clicked.
            g.DrawString(GetMeasureText(), font, brush, pointArray[pointArray.Count - 1]);
        }

        protected override string GetMeasureText()
        {
            return Format(PhysicalArea) + unit + "²";
        }

        public override Dictionary<System.Enum, object> GetData()
        {
            SetCommonData();
            SetData(MeasureAttributes.PixelArea, Math.Round(PixelArea, decimalPlaces));
            SetData(MeasureAttributes.PhysicalArea, Format(PhysicalArea));
            SetData(MeasureAttributes.PixelCircumference, Math.Round(PixelCircumference, decimalPlaces));
            // The perimeter is multiplied by unitLength once and the area twice: with unitLength
            // 0.5, 400 square pixels give 100 and an 80-pixel perimeter gives 40.
            SetData(MeasureAttributes.PhysicalCircumference, Format(PixelCircumference * unitLength));
            return data;
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // The shallow copy still shares this object's point list when it is passed to
            // ClonePoints with the target surface.
            return ClonePoints((MeasureClosedCurve)MemberwiseClone(), surfaceBox);
        }
    }
}
