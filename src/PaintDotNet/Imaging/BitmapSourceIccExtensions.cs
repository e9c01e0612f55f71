namespace PaintDotNet.Imaging;

internal static class BitmapSourceIccExtensions
{
    /// <summary>
    /// Converts the source's pixels to <typeparamref name="TPixel"/> within its own colour context
    /// (the context is kept, only the pixel format changes), and tags the result with that context.
    /// </summary>
    public static IIccBitmapSource<TPixel> CreateColorTransformer<TPixel>(
        this IBitmapSource source,
        IColorContext? colorContext)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        IBitmapSource<TPixel> converted = source.CreateColorTransformer<TPixel>(colorContext, colorContext);
        return IccBitmapSource.Create(converted, colorContext);
    }
}
