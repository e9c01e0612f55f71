/*
 * A read-only bitmap layer typed to TPixel. Inside this assembly, GetBitmapInternal hands out the
 * layer's bitmap, which the layered saver locks for reading.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public interface IReadOnlyFileTypeBitmapLayer<TPixel>
    : IReadOnlyFileTypeBitmapLayer,
      IReadOnlyFileTypeLayer<TPixel>,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
    internal new IBitmap<TPixel> GetBitmapInternal();
}
