/*
 * The internal native document typed to TPixel pixels, which the layered saver obtains through
 * ConvertToNative.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal interface INativeFileTypeDocument<TPixel>
    : INativeFileTypeDocument,
      IReadOnlyFileTypeDocument<TPixel>,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
}
