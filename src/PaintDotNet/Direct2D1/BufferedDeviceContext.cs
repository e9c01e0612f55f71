/*
 * Renders Direct2D drawers and drawing callbacks through a device context owned by a
 * device-context handler, and copies the results into caller-supplied pixel regions. The public
 * Draw and Render overloads wrap the callback or drawer in small structs, handing the lifecycle
 * part and the drawing part separately to one generic Render that retries RenderImpl. When a
 * device-level failure is caught, the retry path tears down the device context under both locks,
 * which tells tracked drawers to drop their device resources and frees the buffer bitmaps, then
 * waits for an out-of-memory cleanup before trying again. renderSync guards the device context and
 * bufferSync guards the bitmaps, and wherever both are taken, renderSync is taken first.
 */
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Collections.Generic;
using static TerraFX.Interop.DirectX.D2D1_DEVICE_CONTEXT_OPTIONS;
using Point2Float = System.Numerics.Vector2;

namespace PaintDotNet.Direct2D1
{
    internal sealed partial class BufferedDeviceContext
        : Disposable
    {
        /// <summary>
        /// Splits the drawing calls from the lifecycle calls in IDirect2DDrawerBase, so one Render
        /// path can serve plain drawers, drawers with arguments and bare callbacks.
        /// </summary>
        private interface IDrawerDraw
        {
            void BeforeDraw(IDeviceContext deviceContext, RectInt32 renderRect);
            void Draw(IDeviceContext deviceContext, RectInt32 clipRect);
        }

        /// <summary>
        /// Adapts a bare callback to both drawer roles, with empty lifecycle hooks, so it can be
        /// passed as the drawer and as the draw part at once.
        /// </summary>
        private readonly struct CallbackDrawer(Action<IDrawingContext> drawingCallback)
            : IDirect2DDrawerBase,
            IDrawerDraw
        {
            public void SetDeviceContext(IDeviceContext deviceContext)
            {
            }
            public void BeforeDraw(IDeviceContext deviceContext, RectInt32 renderRect)
            {
            }
            public void Draw(IDeviceContext deviceContext, RectInt32 clipRect)
            {
                using IDrawingContext drawingContext = DrawingContext.Wrap(deviceContext);
                drawingCallback(drawingContext);
            }
            public void AfterDraw(IDeviceContext deviceContext, RectInt32 renderRect)
            {
            }
            public void InvalidateDeviceResources()
            {
            }
        }

        /// <summary>
        /// Forwards only the three lifecycle calls to the wrapped drawer.
        /// </summary>
        private readonly struct DrawerBase(IDirect2DDrawerBase drawer)
            : IDirect2DDrawerBase
        {
            public void InvalidateDeviceResources()
            {
                drawer.InvalidateDeviceResources();
            }

            public void SetDeviceContext(IDeviceContext deviceContext)
            {
                drawer.SetDeviceContext(deviceContext);
            }

            public void AfterDraw(IDeviceContext deviceContext, RectInt32 renderRect)
            {
                drawer.AfterDraw(deviceContext, renderRect);
            }
        }

        private readonly struct DrawerDraw(IDirect2DDrawer drawer)
            : IDrawerDraw
        {
            public void BeforeDraw(IDeviceContext deviceContext, RectInt32 renderRect)
            {
                drawer.BeforeDraw(deviceContext, renderRect);
            }

            public void Draw(IDeviceContext deviceContext, RectInt32 clipRect)
            {
                drawer.Draw(deviceContext, clipRect);
            }
        }

        /// <summary>
        /// Captures drawArgs at construction, so the generic Render can call BeforeDraw and Draw
        /// without knowing the argument type.
        /// </summary>
        private readonly struct DrawerDraw<TDrawArgs>(IDirect2DDrawer<TDrawArgs> drawer, TDrawArgs drawArgs)
            : IDrawerDraw
        {
            public void BeforeDraw(IDeviceContext deviceContext, RectInt32 renderRect)
            {
                drawer.BeforeDraw(deviceContext, renderRect, drawArgs);
            }

            public void Draw(IDeviceContext deviceContext, RectInt32 clipRect)
            {
                drawer.Draw(deviceContext, clipRect, drawArgs);
            }
        }

        private IDirect2DFactory direct2DFactory;
        private IDrawingStateBlock drawingStateBlock;
        private readonly CriticalSection renderSync;
        private readonly CriticalSection bufferSync;
        /// <summary>
        /// Drawers whose device resources depend on the current device context; a set holds each
        /// drawer once, and it is emptied whenever that context is torn down.
        /// </summary>
        private readonly HashSet<IDirect2DDrawerBase> drawers;

        private IDeviceContextHandler deviceContextHandler;
        private DevicePixelFormat targetPixelFormat;
        private DevicePixelFormat bufferPixelFormat;
        private Func<IDeviceContext, IDeviceImage, IDeviceImage>? postProcessImageFactory;
        private IDeviceImage? postProcessImage;
        private IDeviceBitmap? stagingBitmap;
        private IDeviceBitmap? bufferBitmap;

        public BufferedDeviceContext(
            IDirect2DFactory factory,
            SizeInt32 targetSize,
            IDeviceContextParameters dcParams,
            DevicePixelFormat bufferPixelFormat,
            Func<IDeviceContext, IDeviceImage, IDeviceImage>? postProcessImageFactory = null)
        {
            // Takes a reference of its own to the factory, which Dispose frees after the handler.
            this.direct2DFactory = factory.CreateRef();
            this.renderSync = new Win32CriticalSection();
            this.bufferSync = new Win32CriticalSection();

            this.drawers = [];
            this.targetPixelFormat = dcParams.TargetPixelFormat;
            this.postProcessImageFactory = postProcessImageFactory;
            this.deviceContextHandler = DeviceContextHandler.Create(this.direct2DFactory, targetSize, dcParams);
            this.bufferPixelFormat = bufferPixelFormat;

            // Suppressed here because all cleanup happens through Dispose.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only on explicit disposal, because this path takes the locks and calls into
                // drawers and other managed objects.
                DestroyDeviceContext();
            }

            DisposableUtil.Free(ref this.drawingStateBlock, disposing);
            DisposableUtil.Free(ref this.deviceContextHandler, disposing);
            DisposableUtil.Free(ref this.direct2DFactory, disposing);
            this.postProcessImageFactory = null;

            base.Dispose(disposing);
        }

        public IDirect2DFactory Direct2DFactory => this.direct2DFactory;
        public bool AllowHardwareDevice => this.deviceContextHandler.AllowHardwareDevice;
        public bool IsUsingHardwareDevice => this.deviceContextHandler.IsUsingHardwareDevice;

        public SizeInt32 TargetSize
        {
            get => this.deviceContextHandler.TargetSize;

            set
            {
                // Both locks are held so neither a render nor a buffer copy can use bitmaps that
                // are being freed for the old size.
                using (this.renderSync.UseLock())
                using (this.bufferSync.UseLock())
                {
                    this.deviceContextHandler.TargetSize = value;
                    DestroyBitmaps();
                }
            }
        }

        public IDeviceContextParameters Parameters => this.deviceContextHandler;

        public CriticalSection RenderSync => this.renderSync;
        public CriticalSection BufferSync => this.bufferSync;

        public IDeviceContext DeviceContext
        {
            get
            {
                using (this.renderSync.UseLock())
                {
                    // The lock is released on return, so a caller using the returned context
                    // outside renderSync is not protected by it.
                    return GetDeviceContextWhileRenderSyncLocked();
                }
            }
        }

        private void DestroyDeviceContext()
        {
            using (this.renderSync.UseLock())
            using (this.bufferSync.UseLock())
            {
                DestroyDeviceContextWhileRenderAndBufferLocked();
            }
        }

        /// <summary>
        /// The name states the precondition: the caller must already hold renderSync and
        /// bufferSync.
        /// </summary>
        private void DestroyDeviceContextWhileRenderAndBufferLocked()
        {
            // Drawers are invalidated before the context is destroyed, so they can let go of their
            // resources while the context still exists.
            InvalidateDeviceResources();
            this.deviceContextHandler.EnsureDestroyed();
        }

        private void InvalidateDeviceResources()
        {
            foreach (var drawer in this.drawers)
            {
                drawer.InvalidateDeviceResources();
            }

            // After invalidation no drawer is tracked, so a drawer released here is not
            // invalidated again by a later teardown.
            this.drawers.Clear();

            DestroyBitmaps();
        }

        private void DestroyBitmaps()
        {
            DisposableUtil.Free(ref this.bufferBitmap);
            DisposableUtil.Free(ref this.stagingBitmap);
            DisposableUtil.Free(ref this.postProcessImage);
        }

        public void Draw<TPixel>(RegionPtr<TPixel> dst, Point2Int32 renderOffset, Action<IDrawingContext> drawingCallback, ICancellationToken? cancelToken = default)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            var drawer = new CallbackDrawer(drawingCallback);
            // Passed with trackDrawer false; its InvalidateDeviceResources does nothing, so there
            // is nothing for a teardown to tell it.
            Render(dst, renderOffset, drawer, drawer, trackDrawer: false, cancelToken);
        }

        public void Render<TPixel>(RegionPtr<TPixel> dst, Point2Int32 renderOffset, IDirect2DDrawer drawer, ICancellationToken? cancelToken = default)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            var drawerDraw = new DrawerDraw(drawer);
            Render(dst, renderOffset, drawer, drawerDraw, trackDrawer: true, cancelToken);
        }

        public void Render<TPixel, TDrawArgs>(RegionPtr<TPixel> dst, Point2Int32 renderOffset, IDirect2DDrawer<TDrawArgs> drawer, TDrawArgs drawArgs, ICancellationToken? cancelToken = default)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            var drawerDraw = new DrawerDraw<TDrawArgs>(drawer, drawArgs);
            Render(dst, renderOffset, drawer, drawerDraw, trackDrawer: true, cancelToken);
        }

        /// <summary>
        /// The drawer types are generic parameters, so the wrapper structs are passed without
        /// boxing.
        /// </summary>
        private void Render<TPixel,TDrawer,TDrawerDraw>(RegionPtr<TPixel> dst, Point2Int32 renderOffset, TDrawer drawer, TDrawerDraw drawerDraw, bool trackDrawer, ICancellationToken? cancelToken)
            where TPixel : unmanaged, INaturalPixelInfo
            where TDrawer : IDirect2DDrawerBase
            where TDrawerDraw : IDrawerDraw
        {
            const int maxAttempts = 10;
            // Counts down from 10 to 0, giving up to 11 tries; the filter needs attempt > 0, so an
            // exception on the final try propagates to the caller.
            for (int attempt = maxAttempts; attempt >= 0; attempt--)
            {
                try
                {
                    RenderImpl(dst, renderOffset, drawer, drawerDraw, trackDrawer, cancelToken);
                    // Leaves the loop at the first success, so no further attempt runs.
                    break;
                }
                catch (Exception ex) when (
                    attempt > 0 && (ex is
                    OutOfMemoryException or
                    PaintDotNet.Dxgi.DxgiDeviceRemovedException or
                    PaintDotNet.Dxgi.DxgiDeviceResetException or
                    DisplayStateInvalidException or
                    InvalidCallException or
                    PaintDotNet.Dxgi.DxgiInvalidCallException or
                    PaintDotNet.Interop.InvalidHandleException or
                    RecreateDeviceContextException)
                    )
                {
                    // Teardown runs under both locks, in the same order used elsewhere, so it
                    // cannot run during another render or buffer copy.
                    using (this.renderSync.UseLock())
                    using (this.bufferSync.UseLock())
                    {
                        DestroyDeviceContextWhileRenderAndBufferLocked();

                        // maxAttempts - 4 is 6; attempts run 10, 9, 8, 7, 6, so this fires after
                        // the fifth failure and every later try runs with hardware devices no
                        // longer allowed.
                        if (attempt == maxAttempts - 4)
                        {
                            this.deviceContextHandler.AllowHardwareDevice = false;
                        }
                    }

                    // Runs after both locks are released, and blocks until the requested cleanup
                    // finishes before the next try.
                    CleanupManager.RequestCleanup(CleanupMode.OutOfMemory);
                    CleanupManager.WaitForPendingCleanup();
                }
            }
        }

        private void CopyFromTargetToBuffer()
        {
            // Copies the whole target, using the handler's current target size.
            CopyFromTargetToBuffer(this.deviceContextHandler.TargetSize);
        }

        private unsafe void CopyFromBuffer(in PixelFormat bufferPixelFormat, in PixelFormat dstPixelFormat, void* pDstBuffer, int dstWidth, int dstHeight, int dstStride)
        {
            // bufferBitmap is dereferenced with the null-forgiving operator, so callers must make
            // sure it exists and must hold bufferSync while reading it.
            CopyFromBuffer(this.bufferBitmap!, bufferPixelFormat, dstPixelFormat, pDstBuffer, dstWidth, dstHeight, dstStride); 
        }
    }
}
