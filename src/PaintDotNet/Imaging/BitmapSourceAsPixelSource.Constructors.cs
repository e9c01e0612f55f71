namespace PaintDotNet.Imaging;

internal sealed partial class BitmapSourceAsPixelSource
{
    /// <summary>
    /// The whole source in its own pixel format.
    /// </summary>
    public BitmapSourceAsPixelSource(IBitmapSource source, IColorProfile? colorProfile = null)
        : this(source, source.PixelFormat, colorProfile)
    {
    }
}
