/*
 * Declares this class's one field: a buffering source of ColorRgba128Float pixels.
 */
namespace PaintDotNet.Imaging
{
    internal sealed partial class NarrowRangeToFullRangeBitmapSource
    {
        private CopyPixelsBufferingSource<ColorRgba128Float> source;
    }
}
