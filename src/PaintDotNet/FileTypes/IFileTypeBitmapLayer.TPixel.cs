/*
 * Typed bitmap layer whose GetBitmap hides the inherited ones and returns a sink of TPixel pixel
 * data to fill.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes
{
    public interface IFileTypeBitmapLayer<TPixel>
        : IFileTypeLayer<TPixel>,
        IObjectRef,
        IReadOnlyFileTypeBitmapLayer<TPixel>,
        IFileTypeBitmapLayer,
        IInternalImpl
        where TPixel : unmanaged, INaturalPixelInfo
    {
        new IFileTypeBitmapSink<TPixel> GetBitmap();
    }
}
