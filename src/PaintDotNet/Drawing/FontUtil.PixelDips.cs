namespace PaintDotNet.Drawing
{
    internal static partial class FontUtil
    {
        /// <summary>
        /// A font size in pixels at the system DPI (as GDI's logical fonts give it) as a size in
        /// device-independent pixels: the pixels divided by the UI scale. For example 18 pixels at
        /// 144 DPI is 12 DIPs.
        /// </summary>
        internal static double FontPixelSizeToDipSize(double pixelSize)
        {
            return pixelSize / uiScale.Y;
        }
    }
}
