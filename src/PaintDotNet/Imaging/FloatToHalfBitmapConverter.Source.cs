namespace PaintDotNet.Imaging;

internal sealed partial class FloatToHalfBitmapConverter<TPixelFloat, TPixelHalf>
{
    private CopyPixelsBufferingSource<TPixelFloat> source;

    /// <summary>
    /// Whether the straight-alpha source is premultiplied before its narrowing to half precision.
    /// </summary>
    public bool Premultiply { get; }
}
