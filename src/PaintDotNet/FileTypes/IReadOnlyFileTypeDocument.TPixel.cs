using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A read-only document whose layers all have the pixel type TPixel.
/// </summary>
public interface IReadOnlyFileTypeDocument<TPixel>
    : IReadOnlyFileTypeDocument,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
    new IReadOnlyFileTypeLayerList<TPixel> Layers { get; }
}
