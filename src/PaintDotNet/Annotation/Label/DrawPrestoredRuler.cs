/*
 * Builds a movable scale bar from the surface's ruler settings and calibration. The constructor
 * reads the length, unit symbol and per-unit length, then places the centre in a corner of the
 * visible image. PixelLength turns the stored length into pixels. Draw passes the centre and pixel
 * length to DrawRulerHelper and keeps the returned border as the rectangle that the bounding box,
 * hit-testing and moving rely on.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.Enum;
using PaintDotNet.Base.SettingModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// A scale bar of a length stored for the lens: the first preset ruler of the ruler settings
    /// (or the automatic ruler value when there is none), in the current unit. Its length in
    /// pixels follows the calibration, and it is placed in the corner of the visible image that
    /// the settings name, at their margin; it can then be moved as a whole.
    /// </summary>
    public class DrawPrestoredRuler : DrawObject
    {
        private RulerModel rulerModel;
        private decimal physicalLength;
        private string unitSymbol;
        private double unitLength;

        /// <summary>Centre of the bar, image coordinates.</summary>
        private PointF center;

        public DrawPrestoredRuler(ISurfaceBox surfaceBox)
        {
            objectType = DrawClass.Label;
            drawToolType = DrawToolType.DrawPrestoredRuler;
            ISurfaceBox = surfaceBox;
            rulerModel = surfaceBox.GetRulerStyleModel();

            // The first preset wins; with a null or empty preset list the automatic value is used.
            physicalLength = rulerModel.presetRulers != null && rulerModel.presetRulers.Count > 0
                ? rulerModel.presetRulers[0].length
                : rulerModel.autoRulerValue;

            string[] pxPerUnit = surfaceBox.GetPxPerUnit();
            unitSymbol = pxPerUnit[2];
            // Enum.Parse throws when the first entry is not a MeasurementUnit name.
            MeasurementUnit measurementUnit = (MeasurementUnit)System.Enum.Parse(typeof(MeasurementUnit), pxPerUnit[0]);
            // With no entry for the unit, TryGetValue leaves unitLength at 0, so PixelLength is 0
            // and Draw paints nothing.
            surfaceBox.getMeasureInfo().TryGetValue(measurementUnit, out unitLength);

            center = PlaceInCorner(surfaceBox.GetVisibleDocumentRectangleF());
            Initialize();
        }

        /// <summary>Length of the bar in image pixels; 0 without a calibration.</summary>
        public int PixelLength => unitLength > 0 ? (int)Math.Round((double)physicalLength / unitLength) : 0;

        private PointF PlaceInCorner(RectangleF visible)
        {
            float margin = (float)rulerModel.rulerMargin;
            // PixelLength divides the stored length by the per-unit length; for example, 100 / 0.5
            // gives 200 pixels, so halfLength is 100.
            float halfLength = PixelLength / 2f;
            // Half height is the text and vertical-line heights taken as percentages of the pixel
            // length: 200 px with 10 and 5 gives 20 + 10 = 30.
            float halfHeight = (float)(PixelLength * rulerModel.textHeight / 100 + PixelLength * rulerModel.verticalLineLength / 100);
            bool left = rulerModel.rulerPosition == (int)TagLocation.UpLeft || rulerModel.rulerPosition == (int)TagLocation.DownLeft;
            bool up = rulerModel.rulerPosition == (int)TagLocation.UpLeft || rulerModel.rulerPosition == (int)TagLocation.UpRight;
            // Any position other than the two left ones puts the bar on the right, and any other
            // than the two upper ones puts it at the bottom; with a right edge of 1000, margin 10
            // and half length 100, x is 890.
            float x = left ? visible.Left + margin + halfLength : visible.Right - margin - halfLength;
            float y = up ? visible.Top + margin + halfHeight : visible.Bottom - margin - halfHeight;
            return new PointF(x, y);
        }

        public override DrawObject Clone()
        {
            return Clone(ISurfaceBox);
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // MemberwiseClone copies every field, so the clone shares the same ruler settings
            // object.
            DrawPrestoredRuler clone = (DrawPrestoredRuler)MemberwiseClone();
            clone.ISurfaceBox = surfaceBox;
            FillDrawObjectFields(clone);
            return clone;
        }

        public override void Draw(Graphics g)
        {
            if (PixelLength <= 0)
                return;

            string text = physicalLength.ToString(CultureInfo.CurrentCulture) + unitSymbol;
            DrawRulerHelper.drawRuler(rulerModel, g, center, PixelLength, text, out RectangleF border);
            // Keeping the drawn border makes the bounding box and hit-test match what was painted.
            rectangle = border;
        }

        public override RectangleF GetBoundingBox()
        {
            if (!rectangle.IsEmpty)
                return rectangle;
            // Before the first Draw there is no border, so a strip two pixels high along the bar
            // is used.
            return new RectangleF(center.X - PixelLength / 2f, center.Y - 1, PixelLength, 2);
        }

        public override RectangleF Rectangle
        {
            get => GetBoundingBox();
            set => rectangle = value;
        }

        protected override bool PointInObject(Point point)
        {
            return GetBoundingBox().Contains(point);
        }

        public override void Move(int deltaX, int deltaY)
        {
            // Deltas go through the surface's UnscaleScalar, and the centre and stored border move
            // together so hit-testing stays on the bar until the next Draw.
            int dx = ISurfaceBox.UnscaleScalar(deltaX);
            int dy = ISurfaceBox.UnscaleScalar(deltaY);
            center = new PointF(center.X + dx, center.Y + dy);
            rectangle.Offset(dx, dy);
        }

        public override List<PointF> GetPoints()
        {
            return new List<PointF> { center };
        }

        public override ParentStyleModel GetStyle()
        {
            return rulerModel;
        }
    }
}
