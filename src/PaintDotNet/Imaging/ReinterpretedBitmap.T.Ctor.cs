namespace PaintDotNet.Imaging;

internal sealed partial class ReinterpretedBitmap<TPixelDst>
{
    /// <summary>
    /// Shows the bitmap's memory as TPixelDst, whose pixel format becomes the bitmap's.
    /// </summary>
    public ReinterpretedBitmap(IBitmap bitmap, IPalette? palette)
        : base(bitmap, default(TPixelDst).PixelFormat, palette)
    {
    }
}
