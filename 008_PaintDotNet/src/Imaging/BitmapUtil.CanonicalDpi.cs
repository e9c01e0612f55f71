namespace PaintDotNet.Imaging
{
    internal static partial class BitmapUtil
    {
        /// <summary>
        /// The resolution a bitmap has when none is given: 96 dots per inch, at which one
        /// device-independent pixel is one pixel.
        /// </summary>
        public const double CanonicalDpi = 96.0;
    }
}
