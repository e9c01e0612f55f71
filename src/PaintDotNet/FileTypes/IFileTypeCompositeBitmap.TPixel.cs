/*
 * Gives the composite bitmap a typed view as a bitmap source of TPixel pixels, adding no members.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public interface IFileTypeCompositeBitmap<TPixel>
    : IFileTypeCompositeBitmap,
      IFileTypeBitmapSource<TPixel>,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
}
