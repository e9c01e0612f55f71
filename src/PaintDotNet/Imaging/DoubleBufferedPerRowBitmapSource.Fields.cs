namespace PaintDotNet.Imaging;

internal sealed partial class DoubleBufferedPerRowBitmapSource<TPixel>
{
    // The source read through the buffer, held by a reference of its own.
    private IBitmapSource<TPixel> source;
}
