using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The document factory with the typed document methods.
/// </summary>
public interface IFileTypeDocumentFactory1
    : IFileTypeDocumentFactory,
      IObjectRef,
      IInternalImpl
{
    new IFileTypeDocument CreateDocument(SizeInt32 size, in PixelFormat pixelFormat);

    /// <summary>
    /// Makes an empty document whose layers have the pixel type TPixel.
    /// </summary>
    IFileTypeDocument<TPixel> CreateDocument<TPixel>(SizeInt32 size)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        PixelFormat pixelFormat = default(TPixel).PixelFormat;
        IFileTypeDocument document = this.CreateDocument(size, in pixelFormat);
        return document.CastOrTransferRef<IFileTypeDocument<TPixel>>();
    }
}
