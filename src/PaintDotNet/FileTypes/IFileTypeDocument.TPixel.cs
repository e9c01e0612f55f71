using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A writable document whose layers all have the pixel type TPixel.
/// </summary>
public interface IFileTypeDocument<TPixel>
    : IFileTypeDocument,
      IReadOnlyFileTypeDocument<TPixel>,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
    new IFileTypeLayerList<TPixel> Layers { get; }

    new IFileTypeBitmapLayer<TPixel> CreateBitmapLayer();

    /// <summary>
    /// Makes a layer whose pixels are the given region's: the layer reads and writes that memory
    /// instead of an allocation of its own, so the region must outlive the layer.
    /// </summary>
    IFileTypeBitmapLayer<TPixel> CreateBitmapLayer(RegionPtr<TPixel> region);
}
