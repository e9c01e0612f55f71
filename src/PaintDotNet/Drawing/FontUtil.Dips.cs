namespace PaintDotNet.Drawing
{
    internal static partial class FontUtil
    {
        /// <summary>
        /// A GDI+ font size in points (1/72 inch) as a DirectWrite em size in device-independent
        /// pixels: at the system DPI (logPixels) the font is pointSize * logPixels / 72 pixels
        /// tall, and a DIP is a pixel divided by the UI scale. For example 9 points at 144 DPI is
        /// 18 pixels, or 12 DIPs.
        /// </summary>
        private static double FontPointSizeToDipSize(double pointSize)
        {
            double pixelSize = pointSize * logPixels.Y / 72.0;
            return pixelSize / uiScale.Y;
        }
    }
}
