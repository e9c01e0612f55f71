/*
 * Declares this class's wrapped source field, typed by its own TPixel.
 */
namespace PaintDotNet.Imaging
{
    internal sealed partial class OneRowAtATimeBitmapSource<TPixel>
    {
        private IBitmapSource<TPixel> source;
    }
}
