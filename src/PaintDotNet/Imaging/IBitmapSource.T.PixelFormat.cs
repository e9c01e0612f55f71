namespace PaintDotNet.Imaging;

public partial interface IBitmapSource<TPixel>
{
    /// <summary>
    /// A typed source's pixel format is its pixel type's; implementations need not repeat it
    /// (BitmapSourceImpl&lt;TPixel&gt; and the typed transforms leave it to this).
    /// </summary>
    PixelFormat IBitmapSource.PixelFormat => default(TPixel).PixelFormat;
}
