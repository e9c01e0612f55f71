/*
 * Renders a caller-chosen rectangle of a drawer's output into caller memory whose pixel type must
 * match the buffer format. RenderImpl checks the format and grows the shared target when the
 * destination is larger. It then draws between BeginDraw and EndDraw, saving the drawing state
 * before and restoring it after. Finally, under bufferSync, it copies the target into the buffer
 * bitmap and from there into the destination. renderSync serializes whole renders, and bufferSync
 * is always taken inside it. Cancellation is checked only before and after drawing, never during
 * it.
 */
using PaintDotNet.Direct2D;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// The render half: the device context is made on first use, the drawer draws the render
    /// rectangle into the handler's target, and the pixels come back to the caller's memory through
    /// a CPU-readable buffer bitmap (drawn first into a staging bitmap when a post-process image is
    /// set or the buffer's format differs from the target's).
    /// </summary>
    internal sealed partial class BufferedDeviceContext
    {
        private IDeviceContext GetDeviceContextWhileRenderSyncLocked()
        {
            // The caller holds renderSync; once EnsureCreated has run, the DeviceContext read
            // below is taken to be non-null.
            this.deviceContextHandler.EnsureCreated();
            return this.deviceContextHandler.DeviceContext!;
        }

        private unsafe void RenderImpl<TPixel, TDrawer, TDrawerDraw>(
            RegionPtr<TPixel> dst,
            Point2Int32 renderOffset,
            TDrawer drawer,
            TDrawerDraw drawerDraw,
            bool trackDrawer,
            ICancellationToken? cancelToken)
            where TPixel : unmanaged, INaturalPixelInfo
            where TDrawer : IDirect2DDrawerBase
            where TDrawerDraw : IDrawerDraw
        {
            // default(TPixel) yields the format from the type alone, so no pixel value is needed.
            PixelFormat dstPixelFormat = default(TPixel).PixelFormat;
            PixelFormat bufferPixelFormat = this.bufferPixelFormat.GetPixelFormat();
            // The bytes are later copied with no conversion, so a mismatch is rejected here,
            // before any lock is taken or any drawing done.
            if (dstPixelFormat != bufferPixelFormat)
            {
                throw new ArgumentException($"the destination's pixel format must be the buffer's ({this.bufferPixelFormat})", nameof(dst));
            }

            SizeInt32 dstSize = dst.Size;
            // Example: offset (100, 50) with a 64x32 destination gives the render rectangle from
            // (100, 50) to (164, 82).
            RectInt32 renderRect = new RectInt32(renderOffset, dstSize);

            using (this.renderSync.UseLock())
            {
                // The target grows to hold the destination; it never shrinks here.
                SizeInt32 targetSize = this.deviceContextHandler.TargetSize;
                // Example: with a 256x256 target, a 300x100 destination makes the target 300x256,
                // the larger of each dimension.
                if (dstSize.Width > targetSize.Width || dstSize.Height > targetSize.Height)
                {
                    using (this.bufferSync.UseLock())
                    {
                        this.deviceContextHandler.TargetSize = new SizeInt32(
                            Math.Max(dstSize.Width, targetSize.Width),
                            Math.Max(dstSize.Height, targetSize.Height));
                        // The buffer and staging bitmaps are created at TargetSize, and only when
                        // null, so DestroyBitmaps must run here for them to follow the new size.
                        DestroyBitmaps();
                    }
                }

                IDeviceContext deviceContext = GetDeviceContextWhileRenderSyncLocked();

                // A tracked drawer is given the device context once, until the device is lost.
                if (!trackDrawer || this.drawers.Add(drawer))
                {
                    // An untracked drawer gets the context on every call; a tracked one only when
                    // Add reports it new.
                    drawer.SetDeviceContext(deviceContext);
                }

                // A cancel here skips the drawing entirely; once BeginDraw has run, the draw
                // always finishes and ends.
                cancelToken?.ThrowIfCancellationRequested();

                this.drawingStateBlock ??= this.direct2DFactory.CreateDrawingStateBlock();
                // The save here and the restore after EndDraw keep transform and other state set
                // by drawers from leaking into the next render.
                deviceContext.SaveDrawingState(this.drawingStateBlock);
                deviceContext.BeginDraw();
                try
                {
                    deviceContext.Transform = Matrix3x2Float.Identity;
                    // Clear runs before any clip is pushed, so it covers the whole target and not
                    // just the render rectangle.
                    deviceContext.Clear();

                    // BeforeDraw runs under the identity transform, in target pixels, while Draw
                    // below runs in render space.
                    drawerDraw.BeforeDraw(deviceContext, renderRect);

                    // Render space is shifted so that renderOffset lands on the target's origin.
                    deviceContext.Transform = Matrix3x2Float.Translation(-renderOffset.X, -renderOffset.Y);
                    // After the translation, this clip is the target's top-left dstSize area, so
                    // drawing outside the render rectangle is dropped.
                    deviceContext.PushAxisAlignedClip(renderRect, AntialiasMode.Aliased);
                    drawerDraw.Draw(deviceContext, renderRect);
                    deviceContext.PopAxisAlignedClip();
                    deviceContext.Transform = Matrix3x2Float.Identity;

                    // AfterDraw is called on the drawer, not on drawerDraw, and under the identity
                    // transform again.
                    drawer.AfterDraw(deviceContext, renderRect);
                }
                finally
                {
                    // In the finally block EndDraw runs even when a drawer throws; an exception
                    // from EndDraw would replace the drawer's.
                    deviceContext.EndDraw();
                    deviceContext.RestoreDrawingState(this.drawingStateBlock);
                }

                // A cancel after drawing skips the copy back, so dst is left untouched.
                cancelToken?.ThrowIfCancellationRequested();

                using (this.bufferSync.UseLock())
                {
                    // Only the top-left dstSize is copied, because the target may be larger than
                    // this destination.
                    CopyFromTargetToBuffer(dstSize);
                    CopyFromBuffer(in bufferPixelFormat, in dstPixelFormat, dst.Ptr, dstSize.Width, dstSize.Height, dst.Stride);
                }
            }
        }

        /// <summary>
        /// Copies the top-left <paramref name="size"/> of the target into the CPU-readable buffer
        /// bitmap, through the post-process image and the staging bitmap when needed.
        /// </summary>
        private unsafe void CopyFromTargetToBuffer(SizeInt32 size)
        {
            IDeviceContext deviceContext = this.deviceContextHandler.DeviceContext!;
            IDeviceBitmap targetBitmap = this.deviceContextHandler.TargetBitmap!;
            SizeInt32 bitmapSize = this.deviceContextHandler.TargetSize;
            // The copy starts at the origin because the translation put the render rectangle
            // there.
            RectInt32 copyRect = new RectInt32(0, 0, size);

            if (this.bufferBitmap is null)
            {
                // CpuRead with CannotDraw makes the bitmap mappable for reading but not drawable;
                // it is sized to the whole target, so it fits any destination up to that size.
                BitmapProperties bufferProperties = new BitmapProperties(this.bufferPixelFormat, BitmapProperties.DefaultDpi, BitmapOptions.CpuRead | BitmapOptions.CannotDraw);
                this.bufferBitmap = deviceContext.CreateBitmap(bitmapSize, null, 0, in bufferProperties);
            }

            IDeviceBitmap sourceBitmap = targetBitmap;
            // CopyFromBitmap needs matching formats, so a format change or a post-process image
            // goes through a draw into the staging bitmap.
            if (this.postProcessImageFactory is not null || this.bufferPixelFormat != this.targetPixelFormat)
            {
                if (this.stagingBitmap is null)
                {
                    // Target lets the staging bitmap be drawn into, and the buffer format makes
                    // the later CopyFromBitmap same-format.
                    BitmapProperties stagingProperties = new BitmapProperties(this.bufferPixelFormat, BitmapProperties.DefaultDpi, BitmapOptions.Target);
                    this.stagingBitmap = deviceContext.CreateBitmap(bitmapSize, null, 0, in stagingProperties);
                }

                IDeviceImage image = targetBitmap;
                if (this.postProcessImageFactory is not null)
                {
                    // The factory is called once; its image over the target bitmap is kept for
                    // later calls.
                    this.postProcessImage ??= this.postProcessImageFactory(deviceContext, targetBitmap);
                    image = this.postProcessImage;
                }

                // The target is swapped for this draw, and targetBitmap is restored in finally so
                // the next render draws into it again.
                deviceContext.SetTarget(this.stagingBitmap);
                deviceContext.BeginDraw();
                try
                {
                    deviceContext.Transform = Matrix3x2Float.Identity;
                    // NearestNeighbor with SourceCopy at identity and equal size is a 1:1 copy
                    // that replaces the staging pixels, alpha included, instead of blending over
                    // an earlier call's pixels.
                    deviceContext.DrawImage(image, null, new RectFloat(0, 0, size.Width, size.Height), InterpolationMode.NearestNeighbor, CompositeMode.SourceCopy);
                }
                finally
                {
                    deviceContext.EndDraw();
                    deviceContext.SetTarget(targetBitmap);
                }

                sourceBitmap = this.stagingBitmap;
            }

            this.bufferBitmap.CopyFromBitmap(new Point2Int32(0, 0), sourceBitmap, copyRect);
        }

        /// <summary>
        /// Copies the top-left dstWidth x dstHeight pixels of the mapped buffer bitmap into the
        /// destination memory; both sides must have the same pixel format.
        /// </summary>
        private static unsafe void CopyFromBuffer(
            IDeviceBitmap bufferBitmap,
            in PixelFormat bufferPixelFormat,
            in PixelFormat dstPixelFormat,
            void* pDstBuffer,
            int dstWidth,
            int dstHeight,
            int dstStride)
        {
            if (bufferPixelFormat != dstPixelFormat)
            {
                throw new ArgumentException("the buffer and the destination must have the same pixel format");
            }

            // Example: 32 bits per pixel and width 100 give 400 bytes per row; checked throws on
            // overflow rather than wrapping.
            int rowBytes = checked(dstWidth * (bufferPixelFormat.GetBitsPerPixel() / 8));

            // The mapped stride may exceed rowBytes, so each side is read with its own stride, and
            // the map ends with the using block.
            using (bufferBitmap.UseMap(MapOptions.Read, out MappedRect mappedRect))
            {
                new RegionPtr<byte>((byte*)mappedRect.Buffer, rowBytes, dstHeight, mappedRect.Stride)
                    .CopyTo(new RegionPtr<byte>((byte*)pDstBuffer, rowBytes, dstHeight, dstStride));
            }
        }
    }
}
