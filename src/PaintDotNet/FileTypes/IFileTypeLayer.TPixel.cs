/*
 * Joins the untyped file type layer with the read-only layer typed to TPixel pixels.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

public interface IFileTypeLayer<TPixel>
    : IFileTypeLayer,
      IReadOnlyFileTypeLayer<TPixel>,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
}
