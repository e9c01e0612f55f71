/*
 * Joins the untyped file type bitmap lock with a typed bitmap lock over TPixel pixels.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public interface IFileTypeBitmapLock<TPixel>
    : IFileTypeBitmapLock,
      IBitmapLock<TPixel>,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
}
