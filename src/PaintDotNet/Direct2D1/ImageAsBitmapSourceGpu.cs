/*
 * Fields of a generic GPU bitmap source: a device context and image, a render lock, a critical
 * section for the buffer, and target, staging and buffer device bitmaps. Dispose frees the device
 * objects and then calls the base class.
 */
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Direct2D1
{
    internal sealed class ImageAsBitmapSourceGpu<TPixel>
        : BitmapSourceBase<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IDeviceContext? deviceContext;
        private IDeviceImage? image;

        private readonly int targetEdgeLog2;

        private readonly IDirect2DMultithread renderSync;
        private readonly Win32CriticalSection bufferSync;

        private IDeviceBitmap? targetBitmap;
        private IDeviceBitmap? stagingBitmap;

        private IDeviceBitmap? bufferBitmap;

        /// <summary>
        /// Frees the context and image first, then the three bitmaps, each through
        /// DisposableUtil.Free with the disposing flag, and only then the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.deviceContext, disposing);
            DisposableUtil.Free(ref this.image, disposing);

            DisposableUtil.Free(ref this.targetBitmap, disposing);
            DisposableUtil.Free(ref this.stagingBitmap, disposing);
            DisposableUtil.Free(ref this.bufferBitmap, disposing);

            base.Dispose(disposing);
        }
    }
}
