namespace PaintDotNet.Imaging;

internal static partial class BitmapUtil
{
    /// <summary>
    /// The resolution, in dots per inch, that bitmaps report when nothing else is known: one
    /// pixel per device-independent unit.
    /// </summary>
    public const double CanonicalDpi = 96.0;
}
