/*
 * Writable layer contract: GetBitmap hands out the pixel-data sink for this layer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes
{
    public interface IFileTypeBitmapLayer
        : IFileTypeLayer,
        IObjectRef,
        IReadOnlyFileTypeBitmapLayer,
        IInternalImpl
    {
        IFileTypeBitmapSink GetBitmap();
    }
}
