namespace PaintDotNet.Imaging;

internal sealed partial class IccBitmapSource<TPixel>
{
    /// <summary>
    /// Takes its own references, as the untyped IccBitmapSource does: with no profile given, the
    /// pixel format's default profile is used, which can itself be null.
    /// </summary>
    public IccBitmapSource(IBitmapSource<TPixel> source, IColorProfile? colorProfile)
    {
        this.source = source.CreateRefT();
        this.colorProfile = colorProfile?.CreateRef()
            ?? source.PixelFormat.TryCreateDefaultColorProfile();
    }
}
