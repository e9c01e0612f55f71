using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public interface IReadOnlyFileTypeLayer<TPixel>
    : IReadOnlyFileTypeLayer,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
    new IFileTypeBitmapSource<TPixel> GetBitmap();

    /// <summary>
    /// The pixels have the type TPixel, so this is its format.
    /// </summary>
    PixelFormat IReadOnlyFileTypeLayer.PixelFormat => default(TPixel).PixelFormat;
}
