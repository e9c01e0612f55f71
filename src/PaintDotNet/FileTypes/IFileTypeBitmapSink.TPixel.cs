using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Exposes a pixel data sink of an image. The pixel data is in a "row-major" order.
    /// </summary>
    /// <remarks>
    /// Do not call <see cref="Dispose"/> on this object. Instead, use the appropriate API for
    /// saving the data. This API will take care of disposing it.
    /// </remarks>
    public interface IFileTypeBitmapSink<TPixel>
        : IFileTypeBitmapSink,
        IObjectRef,
        IBitmap<TPixel>,
        IInternalImpl
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Hides the untyped Lock and returns a lock typed to TPixel.
        /// </summary>
        new IFileTypeBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions);
    }
}
