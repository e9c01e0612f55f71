/*
 * Partial declaration of a generic bitmap source that holds Direct2D objects: a factory, a device
 * context, and a device image or a callback that creates one from a context. It also holds a
 * target device bitmap and a locked pixel buffer with a region over it, and Dispose releases all
 * of these before the base class.
 */
using System;
using System.Buffers;
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class ImageAsBitmapSourceCpu<TPixel>
        : BitmapSourceBase<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IDirect2DFactory? factory;

        private readonly int maxTargetEdgeLog2;

        private readonly IDirect2DMultithread renderSync;

        private readonly DevicePixelFormat targetPixelFormat;

        private IDeviceBitmap? targetBitmap;
        private ILockedBitmap<TPixel>? bufferBitmap;
        /// <summary>
        /// Dispose resets this to default right after freeing bufferBitmap, so no region value
        /// outlives the buffer release.
        /// </summary>
        private RegionPtr<TPixel> bufferRegion;

        private IDeviceContext? deviceContext;
        private Func<IDeviceContext, IDeviceImage>? createImageCallback;
        private IDeviceImage? image;

        /// <summary>
        /// Each disposable field goes through DisposableUtil.Free by reference with the disposing
        /// flag, and the base Dispose runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.factory, disposing);
            DisposableUtil.Free(ref this.bufferBitmap, disposing);
            this.bufferRegion = default;
            DisposableUtil.Free(ref this.targetBitmap, disposing);
            DisposableUtil.Free(ref this.deviceContext, disposing);
            DisposableUtil.Free(ref this.image, disposing);

            base.Dispose(disposing);
        }
    }
}
