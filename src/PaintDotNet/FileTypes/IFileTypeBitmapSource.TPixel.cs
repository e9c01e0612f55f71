using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A read-only pixel source of one pixel type.
/// </summary>
public interface IFileTypeBitmapSource<TPixel>
    : IFileTypeBitmapSource,
      IBitmapSource<TPixel>,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
    new IFileTypeBitmapLock<TPixel> Lock();
}
