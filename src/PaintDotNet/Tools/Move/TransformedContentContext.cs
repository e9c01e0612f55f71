/*
 * Hands out pooled per-thread renderers that draw transformed content pixels and coverage masks
 * into caller-supplied regions, through either a GPU-backed path or a software Direct2D path.
 * AcquirePerThreadContext reads the rendering GPU setting. When that setting changes, it rebuilds
 * the shared DXGI factory and adapter under a lock, and it caches whether the software path must
 * be used. The caller renders through the returned PerThread and then calls Return, which puts it
 * back in a concurrent queue for reuse. Hardware contexts are pooled only while their GPU choice
 * matches the current setting, and all software contexts share one critical section that
 * serializes their rendering.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Gpu;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Runtime;
using PaintDotNet.Settings.App;
using PaintDotNet.Threading;
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Collections.Frozen;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using PaintDotNet.Direct2D;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;

namespace PaintDotNet.Tools.Move;

internal sealed partial class TransformedContentContext
{
    /// <summary>
    /// GPU choice that the cached factory, adapter and software decision below were made for;
    /// guarded by sync.
    /// </summary>
    private GpuChoice gpuChoice;
    /// <summary>
    /// Cached decision for the current adapter; null means it is recomputed on the next acquire.
    /// </summary>
    private bool? useSoftware;
    private IDxgiFactory7? dxgiFactory;
    private IDxgiAdapter? dxgiAdapter;

    public IBitmapSource Content { get; }
    public IColorProfile ContentColorProfile { get; }
    public IColorProfile ContentColorProfileLinear { get; }
    public IColorProfile TargetColorProfile { get; }
    public IColorProfile TargetColorProfileLinear { get; }

    /// <summary>
    /// Guards gpuChoice, useSoftware, dxgiFactory and dxgiAdapter inside AcquirePerThreadContext.
    /// </summary>
    private readonly Lock sync;
    private readonly IObjectRef contentRef;
    private readonly SoftReference<HardwareContext>?[] softHardwareContexts;
    private int hardwareContextIndex;
    /// <summary>
    /// Idle per-thread contexts ready for reuse; being concurrent queues, they let threads take and
    /// return contexts without holding sync.
    /// </summary>
    private readonly ConcurrentQueue<PerThreadHardwareContext> perThreadHardwareContextCache;
    private readonly ConcurrentQueue<PerThreadSoftwareContext> perThreadSoftwareContextCache;
    /// <summary>
    /// Held by PerThreadSoftwareContext.CopyContentPixels for its whole draw, so only one software
    /// render of this parent runs at a time.
    /// </summary>
    private readonly Threading.CriticalSection softwareSync;

    /// <summary>
    /// With hardware acceleration this returns 9 (a 512-pixel edge, read as a power of two), and
    /// without it 8 (256 pixels); Math.Max keeps the result at 7 or more.
    /// </summary>
    public static int GetRecommendedTileEdgeLog2(bool enableHardwareAcceleration)
    {
        return enableHardwareAcceleration
            ? Math.Max(9, 7)
            : Math.Max(8, 7);
    }

    public PerThread AcquirePerThreadContext()
    {
        // Read outside the lock; the comparison below detects a setting that changed since the
        // last acquire.
        GpuChoice gpuChoice = AppSettings.Instance.Graphics.RenderingGpuChoice.Value;
        bool useSoftware;

        using (sync.EnterScope())
        {
            // A changed setting releases the factory and adapter and clears the cached decision,
            // so the steps below rebuild all three for the new choice.
            if (gpuChoice != this.gpuChoice)
            {
                this.gpuChoice = gpuChoice;
                DisposableUtil.Free(ref dxgiFactory);
                DisposableUtil.Free(ref dxgiAdapter);
                this.useSoftware = null;
            }

            dxgiFactory ??= DxgiFactory7.CreateRef();

            // A new adapter also forces the software decision to be recomputed against it.
            if (dxgiAdapter is null)
            {
                dxgiAdapter = gpuChoice.GetDxgiAdapter(dxgiFactory);
                this.useSoftware = null;
            }

            // Software is used when the user picked it, or when the chosen adapter does not allow
            // hardware acceleration.
            this.useSoftware ??= gpuChoice.Type == GpuChoiceType.Software || !dxgiAdapter.IsHardwareAccelerationAllowed();
            // Copied to a local while still inside the lock, so the branch below uses one
            // consistent decision even if another thread changes the field afterwards.
            useSoftware = this.useSoftware.Value;
        }

        return useSoftware
            ? AcquirePerThreadSoftwareContext()
            : AcquirePerThreadHardwareContext(gpuChoice);
    }

    private PerThread AcquirePerThreadHardwareContext(GpuChoice gpuChoice)
    {
        // Only one cached entry is tried. If its GPU choice is stale it is dropped rather than
        // re-queued, and a new context is built instead.
        if (perThreadHardwareContextCache.TryDequeue(out PerThreadHardwareContext? cachedPerThreadContext) &&
            cachedPerThreadContext.GpuChoice == gpuChoice)
        {
            return cachedPerThreadContext;
        }
        else
        {
            HardwareContext hardwareContext = GetHardwareContext(gpuChoice);
            return new PerThreadHardwareContext(hardwareContext);
        }
    }

    private void ReturnPerThreadHardwareContext(PerThreadHardwareContext perThreadContext)
    {
        // Reread here because the setting may have changed while the context was in use; a stale
        // context is not enqueued, so it leaves the pool.
        GpuChoice currentGpuChoice = AppSettings.Instance.Graphics.RenderingGpuChoice.Value;
        if (perThreadContext.GpuChoice == currentGpuChoice)
        {
            perThreadHardwareContextCache.Enqueue(perThreadContext);
        }
    }

    private PerThread AcquirePerThreadSoftwareContext()
    {
        // Entering the software path discards pooled hardware contexts. Hardware contexts still in
        // use are unaffected and rejoin the pool on Return only if their GPU choice still matches.
        FlushHardwareContexts();

        if (perThreadSoftwareContextCache.TryDequeue(out PerThreadSoftwareContext? cachedPerThreadContext))
        {
            return cachedPerThreadContext;
        }
        else
        {
            return new PerThreadSoftwareContext(this);
        }
    }

    private void ReturnPerThreadSoftwareContext(PerThreadSoftwareContext perThreadContext)
    {
        perThreadSoftwareContextCache.Enqueue(perThreadContext);
    }

    private void FlushHardwareContexts()
    {
        perThreadHardwareContextCache.Clear();
    }

    /// <summary>
    /// Drops every pooled software context; contexts already handed out are enqueued again when
    /// they are returned.
    /// </summary>
    private void FlushSoftwareContexts()
    {
        perThreadSoftwareContextCache.Clear();
    }

    /// <summary>
    /// Renderer used by one caller at a time. After Return it may be dequeued by another thread, so
    /// the caller must not keep using it.
    /// </summary>
    public abstract class PerThread
    {
        public TransformedContentContext ParentContext { get; }

        protected PerThread(TransformedContentContext parentContext)
        {
            ParentContext = parentContext;
        }

        public abstract bool CopyMaskPixels(
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken? cancelToken);

        public abstract void CopyContentPixels(
            RegionPtr<ColorBgra32> dst,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            Matrix3x2DoubleHelper transformMatrix,
            AffineTransform2DInterpolationMode2 interpolationMode,
            GammaMode gammaMode,
            ICancellationToken? cancelToken);

        public abstract void Return();
    }

    private sealed class PerThreadHardwareContext : PerThread
    {
        private readonly HardwareContext hardwareContext;

        /// <summary>
        /// Taken from the wrapped hardware context and compared with the setting on acquire and on
        /// return.
        /// </summary>
        public GpuChoice GpuChoice => hardwareContext.GpuChoice;

        public PerThreadHardwareContext(HardwareContext perThreadContext)
            : base(perThreadContext.ParentContext)
        {
            this.hardwareContext = perThreadContext;
        }

        public override bool CopyMaskPixels(
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken? cancelToken)
        {
            return hardwareContext.CopyMaskPixels(
                dstMask,
                renderOffset,
                srcCoverageBounds,
                antialiasMode,
                matrixHelper,
                cancelToken);
        }

        public override void CopyContentPixels(
            RegionPtr<ColorBgra32> dst,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            Matrix3x2DoubleHelper transformMatrix,
            AffineTransform2DInterpolationMode2 interpolationMode,
            GammaMode gammaMode,
            ICancellationToken? cancelToken)
        {
            hardwareContext.CopyContentPixels(
                dst,
                renderOffset,
                srcCoverageBounds,
                transformMatrix,
                interpolationMode,
                gammaMode,
                cancelToken);
        }

        public override void Return()
        {
            ParentContext.ReturnPerThreadHardwareContext(this);
        }
    }

    private sealed partial class HardwareContext
    {
        private readonly Direct2DFactoryPoolFinalizableTicket factory;
        private readonly IBitmapSource content;
        private readonly IColorProfile contentColorProfile;
        private readonly IColorProfile contentColorProfileLinear;
        private readonly IColorProfile targetColorProfile;
        private readonly IColorProfile targetColorProfileLinear;
        private readonly BufferedDeviceContext bufferedDeviceContext;
        private readonly TransformedContentDrawer contentDrawer;

        public TransformedContentContext ParentContext { get; }
        public GpuChoice GpuChoice { get; }

        public bool CopyMaskPixels(
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken? cancelToken)
        {
            using Direct2DFactoryPoolTicket factoryTicket = Direct2DFactory.Use();

            // The factory passed here is rented from the pool by the using declaration above and
            // released when the method returns.
            return TransformedContentHelpers.CopyMaskPixels(
                factoryTicket.Ref,
                dstMask,
                renderOffset,
                srcCoverageBounds,
                antialiasMode,
                matrixHelper,
                cancelToken);
        }

        public void CopyContentPixels(
            RegionPtr<ColorBgra32> dst,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            Matrix3x2DoubleHelper transformMatrix,
            AffineTransform2DInterpolationMode2 interpolationMode,
            GammaMode gammaMode,
            ICancellationToken? cancelToken)
        {
            // The destination is reinterpreted as premultiplied BGRA for the buffered device
            // context, and contentDrawer supplies the transformed content drawn into it.
            BufferedDeviceContextExtensions.Render(
                bufferedDeviceContext,
                dst.Cast<ColorPbgra32>(),
                renderOffset,
                contentDrawer,
                srcCoverageBounds,
                interpolationMode,
                transformMatrix,
                gammaMode,
                cancelToken);
        }

        /// <summary>
        /// Asks for a Direct3D 11 device at feature level 11_0 or higher with BGRA support, which
        /// Direct2D needs in order to draw on it. The device must also offer the listed buffer
        /// precisions and DXGI formats.
        /// </summary>
        private static IDeviceContextParameters CreateDeviceContextParameters(
            DevicePixelFormat targetPixelFormat,
            bool allowHardwareDevice,
            IDxgiAdapter? preferredHardwareAdapter)
        {
            return new DeviceContextParameters
            {
                AllowHardwareDevice = allowHardwareDevice,
                PreferredHardwareAdapter = preferredHardwareAdapter,
                CreateDeviceFlag = D3D11CreateDeviceFlag.D3D11_CREATE_DEVICE_BGRA_SUPPORT,
                MinFeatureLevel = D3DFeatureLevel.FL_11_0,
                DeviceContextOptions = DeviceContextOptions.EnableMultithreadedOptimizations,
                RequiredBufferPrecisions = BufferPrecisionMask.UInt8Normalized | BufferPrecisionMask.UInt16Normalized | BufferPrecisionMask.Float32,
                RequiredDxgiFormats = DxgiFormatMask.R8G8B8A8UNorm | DxgiFormatMask.B8G8R8A8UNorm | DxgiFormatMask.R16G16B16A16UNorm | DxgiFormatMask.R32G32B32A32Float,
                TargetPixelFormat = targetPixelFormat,
            };
        }
    }

    private sealed partial class PerThreadSoftwareContext : PerThread
    {
        private readonly Direct2DFactoryPoolFinalizableTicket factoryTicket;
        private readonly IBitmapSource content;
        private readonly IColorProfile contentColorProfile;
        private readonly IColorProfile contentColorProfileLinear;
        private readonly IColorProfile targetColorProfile;
        private readonly IColorProfile targetColorProfileLinear;
        /// <summary>
        /// Null until the first content draw on this context.
        /// </summary>
        private TransformedContentDrawer? drawer;

        /// <summary>
        /// The mask path uses this context's own factory ticket and does not take softwareSync.
        /// </summary>
        public override bool CopyMaskPixels(
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken? cancelToken)
        {
            return TransformedContentHelpers.CopyMaskPixels(
                factoryTicket.Ref,
                dstMask,
                renderOffset,
                srcCoverageBounds,
                antialiasMode,
                matrixHelper,
                cancelToken);
        }

        public override void CopyContentPixels(
            RegionPtr<ColorBgra32> dst,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            Matrix3x2DoubleHelper transformMatrix,
            AffineTransform2DInterpolationMode2 interpolationMode,
            GammaMode gammaMode,
            ICancellationToken? cancelToken)
        {
            // Area of content coordinates this call fills; for example, an offset of (256, 512)
            // with a 256 by 256 destination covers x 256 to 511 and y 512 to 767.
            RectInt32 renderRect = new RectInt32(renderOffset, dst.Size);

            // Held until the method returns, so every software context of this parent draws one at
            // a time.
            using var softwareSyncTicket = ParentContext.softwareSync.UseLock();

            // Checked once the lock is obtained, so a caller cancelled while waiting stops before
            // any drawing.
            cancelToken?.ThrowIfCancellationRequested();

            DrawingContext.Draw(
                factoryTicket.Ref,
                dst.Cast<ColorPbgra32>(),
                drawingContext =>
                {
                    cancelToken?.ThrowIfCancellationRequested();

                    // The drawer is created on first use. Later calls on this instance reuse it.
                    if (drawer is null)
                    {
                        drawer = new TransformedContentDrawer(
                            content,
                            contentColorProfile,
                            contentColorProfileLinear,
                            targetColorProfile,
                            targetColorProfileLinear);
                    }

                    // Each Draw makes a new device context, so the drawer drops the resources it
                    // made for the previous one and is bound to this one.
                    drawer.InvalidateDeviceResources();
                    using IDeviceContext deviceContext = drawingContext.GetDeviceContext();
                    drawer.SetDeviceContext(deviceContext);

                    // Clears the target before drawing so earlier destination contents are not
                    // kept.
                    drawingContext.Clear();

                    // BeforeDraw gets the same rectangle and parameter tuple as Draw, but runs
                    // outside the translation below.
                    drawer.BeforeDraw(drawingContext, renderRect, (srcCoverageBounds, interpolationMode, transformMatrix, gammaMode));

                    cancelToken?.ThrowIfCancellationRequested();

                    // Prepending a shift by minus the offset maps content coordinates onto the
                    // destination; with offset (256, 512), content point (256, 512) lands at
                    // destination pixel (0, 0).
                    using (drawingContext.UseTranslateTransform(-renderOffset.X, -renderOffset.Y, MatrixMultiplyOrder.Prepend))
                    {
                        drawer.Draw(drawingContext, renderRect, (srcCoverageBounds, interpolationMode, transformMatrix, gammaMode));
                        cancelToken?.ThrowIfCancellationRequested();
                    }

                    drawer.AfterDraw(drawingContext, renderRect);
                    cancelToken?.ThrowIfCancellationRequested();
                });

            // A final check after Draw returns, so a cancellation during the last steps still
            // surfaces as an exception.
            cancelToken?.ThrowIfCancellationRequested();
        }

        public override void Return()
        {
            ParentContext.ReturnPerThreadSoftwareContext(this);
        }
    }
}
