using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The rendering half: nothing touches Direct2D until pixels are asked for. Then, under the
    /// factory's lock, the image is drawn tile by tile (tiles of at most 2^maxTargetEdgeLog2 pixels
    /// per side) into a target bitmap of the requested buffer format, which a software device
    /// context over a locked CPU bitmap of TPixel converts into that bitmap; the tile is then
    /// copied out of the locked bitmap into the caller's region.
    /// </summary>
    internal sealed partial class ImageAsBitmapSourceCpu<TPixel>
    {
        public ImageAsBitmapSourceCpu(
            IDirect2DFactory factory,
            SizeInt32 pixelSize,
            DevicePixelFormat bufferPixelFormat,
            int bufferEdgeLog2,
            Func<IDeviceContext, IDeviceImage> createImageCallback)
            : base(pixelSize)
        {
            Validate.IsNotNull(factory);
            Validate.IsNotNull(createImageCallback);
            ArgumentOutOfRangeException.ThrowIfNegative(bufferEdgeLog2);
            ArgumentOutOfRangeException.ThrowIfGreaterThan(bufferEdgeLog2, 30);

            this.factory = factory.CreateRef();

            // The factory serializes its own device contexts; the lock is borrowed from it, not
            // owned, so it is never freed here.
            this.renderSync = this.factory as IDirect2DMultithread
                ?? throw new NotSupportedException("The Direct2D factory does not expose its multithread lock");

            this.maxTargetEdgeLog2 = bufferEdgeLog2;
            this.targetPixelFormat = bufferPixelFormat;
            this.createImageCallback = createImageCallback;
        }

        protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            ObjectDisposedException.ThrowIf(this.factory is null, this);

            using (this.renderSync.UseLock())
            {
                EnsureRenderingResources();

                int maxTileEdge = 1 << this.maxTargetEdgeLog2;
                for (int tileY = 0; tileY < dst.Height; tileY += maxTileEdge)
                {
                    int tileHeight = Math.Min(maxTileEdge, dst.Height - tileY);
                    for (int tileX = 0; tileX < dst.Width; tileX += maxTileEdge)
                    {
                        int tileWidth = Math.Min(maxTileEdge, dst.Width - tileX);

                        RenderTile(new Point2Int32(srcOffset.X + tileX, srcOffset.Y + tileY));

                        this.bufferRegion
                            .Slice(new RectInt32(0, 0, tileWidth, tileHeight))
                            .CopyTo(dst.Slice(new RectInt32(tileX, tileY, tileWidth, tileHeight)));
                    }
                }
            }
        }

        private unsafe void EnsureRenderingResources()
        {
            if (this.deviceContext is null)
            {
                // The buffer is no larger than the bitmap itself, so small sources get small tiles.
                SizeInt32 size = this.Size;
                int maxTileEdge = 1 << this.maxTargetEdgeLog2;
                SizeInt32 bufferSize = new SizeInt32(Math.Min(maxTileEdge, size.Width), Math.Min(maxTileEdge, size.Height));

                this.bufferBitmap = BitmapAllocator.Allocate<TPixel>(bufferSize);
                this.bufferRegion = this.bufferBitmap.AsRegionPtr();

                DevicePixelFormat bufferDeviceFormat = default(TPixel).PixelFormat.GetDevicePixelFormat();
                this.deviceContext = this.factory!.CreateBitmapDeviceContext(
                    this.bufferBitmap,
                    new DeviceContextProperties(DeviceContextType.Software, bufferDeviceFormat));

                this.targetBitmap = this.deviceContext.CreateBitmap(
                    bufferSize,
                    null,
                    0,
                    new BitmapProperties(this.targetPixelFormat, options: BitmapOptions.Target));
            }

            // The image is built once, from the device context it is drawn with.
            this.image ??= this.createImageCallback!(this.deviceContext);
        }

        /// <summary>
        /// Leaves the pixels of the tile whose top left is at tileOrigin (in the image's space) at
        /// the top left of the buffer region.
        /// </summary>
        private void RenderTile(Point2Int32 tileOrigin)
        {
            IDeviceContext deviceContext = this.deviceContext!;
            using IDeviceImage bufferTarget = deviceContext.GetTarget();

            // Drawn in the buffer format first ...
            deviceContext.SetTarget(this.targetBitmap!);
            deviceContext.BeginDraw();
            try
            {
                deviceContext.Clear();
                deviceContext.DrawImage(
                    this.image!,
                    new Point2Float(-tileOrigin.X, -tileOrigin.Y),
                    null,
                    InterpolationMode.NearestNeighbor,
                    CompositeMode.SourceCopy);
            }
            finally
            {
                deviceContext.EndDraw();
            }

            // ... then converted into the locked CPU bitmap, pixel for pixel.
            deviceContext.SetTarget(bufferTarget);
            deviceContext.BeginDraw();
            try
            {
                deviceContext.DrawImage(
                    this.targetBitmap!,
                    null,
                    null,
                    InterpolationMode.NearestNeighbor,
                    CompositeMode.SourceCopy);
            }
            finally
            {
                deviceContext.EndDraw();
            }
        }
    }
}
