/*
 * Hands out per-thread renderers that draw a transformed copy of one BGRA content bitmap, either
 * through a hardware device context or through a software Direct2D factory.
 * AcquirePerThreadContext reads the current GPU choice from app settings. Under a lock it rebuilds
 * the cached DXGI factory and adapter when that choice changes, and it decides whether software
 * mode is needed. Callers then call RenderMask or RenderContent on the returned PerThread and give
 * it back with Return, which queues it for reuse. Hardware and software renderers are pooled in
 * separate concurrent queues, and acquiring a software renderer empties the hardware queue.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;
using PaintDotNet.Framework;
using PaintDotNet.Gpu;
using PaintDotNet.Memory;
using PaintDotNet.Runtime;
using PaintDotNet.Settings;
using PaintDotNet.Settings.Local;
using PaintDotNet.Imaging;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Threading;
using System;
using System.Collections.Concurrent;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Settings.App;
using AntialiasMode = PaintDotNet.Direct2D.AntialiasMode;

namespace PaintDotNet.Rendering;

// Caches some objects that would otherwise be costly to re-create for every single rendering operation:
//  * IDxgiFactory7
//  * IDxgiAdapter
//  * IDeviceContext (hardware context)
//  * Direct2DFactory-per thread (software context)
//
// Also, bundles some other things related to rendering.

internal sealed partial class TransformedContentContext
{
    /// <summary>
    /// GPU choice that the cached factory, adapter and useSoftware were built for; it starts null,
    /// so the first AcquirePerThreadContext always rebuilds. It is read and written only under
    /// sync.
    /// </summary>
    private GpuChoice? gpuChoice;
    /// <summary>
    /// Cached software-or-hardware decision. It is reset to null whenever the factory or adapter is
    /// replaced, so the ??= in AcquirePerThreadContext recomputes it against the new adapter.
    /// </summary>
    private bool? useSoftware;
    private IDxgiFactory7? dxgiFactory;
    private IDxgiAdapter? dxgiAdapter;
    private readonly IBitmap<ColorBgra32> contentRef;
    private readonly SoftReference<HardwareContext>[] softHardwareContexts;
    private int hardwareContextIndex;
    /// <summary>
    /// Idle hardware renderers. Entries can belong to an earlier GPU choice, so
    /// AcquirePerThreadHardwareContext checks each dequeued entry before reusing it.
    /// </summary>
    private readonly ConcurrentQueue<PerThreadHardwareContext> perThreadHardwareContextCache;
    private readonly ConcurrentQueue<PerThreadSoftwareContext> perThreadSoftwareContextCache;
    /// <summary>
    /// Shared by every software renderer of this context, so only one software RenderContent runs
    /// at a time.
    /// </summary>
    private readonly CriticalSection softwareSync;

    /// <summary>
    /// Returns the log2 of a tile edge length. With hardware acceleration off, int.Max(8, 7) gives
    /// 8, which is 256 pixels; with it on, int.Max(9, 7) gives 9, which is 512 pixels.
    /// </summary>
    public static int GetRecommendedTileEdgeLog2(bool enableHardwareAcceleration)
    {
        if (!enableHardwareAcceleration)
        {
            return int.Max(8, 7);
        }
        else
        {
            return int.Max(9, 7);
        }
    }

    public IBitmap<ColorBgra32> Content { get; }

    public IColorProfile ContentColorProfile { get; }

    public IColorProfile ContentColorProfileLinear { get; }

    public IColorProfile? TargetColorProfile { get; }

    public IColorProfile? TargetColorProfileLinear { get; }

    private readonly System.Threading.Lock sync = new ();


    public abstract class PerThread
    {
        public abstract bool RenderMask(
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken? cancelToken);
        public abstract void RenderContent(
            RegionPtr<ColorBgra> dst,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            Matrix3x2DoubleHelper transformMatrix,
            AffineTransform2DInterpolationMode2 interpolationMode,
            GammaMode gammaMode,
            ICancellationToken? cancelToken);
        /// <summary>
        /// Hands this object back to the parent's pool, where another caller may dequeue it. It
        /// should not be used after this call.
        /// </summary>
        public abstract void Return();

        public TransformedContentContext ParentContext { get; }

        protected PerThread(TransformedContentContext parentContext)
        {
            ParentContext = parentContext;
        }
    }

    /// <summary>
    /// Thin adapter that lets a HardwareContext be pooled and used as a PerThread. Both render
    /// calls forward unchanged.
    /// </summary>
    private sealed class PerThreadHardwareContext
        : PerThread
    {
        private readonly HardwareContext hardwareContext;

        /// <summary>
        /// Compared against the current setting on acquire and on return, to decide whether this
        /// wrapper may be reused.
        /// </summary>
        public GpuChoice GpuChoice => hardwareContext.GpuChoice;

        public PerThreadHardwareContext(HardwareContext perThreadContext)
            : base(perThreadContext.ParentContext)
        {
            this.hardwareContext = perThreadContext;
        }

        public override bool RenderMask(
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken? cancelToken)
        {
            return hardwareContext.RenderMask(
                dstMask,
                renderOffset,
                srcCoverageBounds,
                antialiasMode,
                matrixHelper,
                cancelToken);
        }

        public override void RenderContent(
            RegionPtr<ColorBgra> dst,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            Matrix3x2DoubleHelper transformMatrix,
            AffineTransform2DInterpolationMode2 interpolationMode,
            GammaMode gammaMode,
            ICancellationToken? cancelToken)
        {
            hardwareContext.RenderContent(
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

    /// <summary>
    /// Holds the device-side objects for one GPU choice: a buffered device context and the drawer
    /// that renders content through it.
    /// </summary>
    private sealed class HardwareContext
    {
        private readonly IBitmap<ColorBgra32> content;
        private readonly IColorProfile contentColorProfile;
        private readonly IColorProfile contentColorProfileLinear;
        private readonly IColorProfile? targetColorProfile;
        private readonly IColorProfile? targetColorProfileLinear;
        private readonly BufferedDeviceContext bufferedDeviceContext;
        private readonly TransformedContentDrawer contentDrawer;

        public TransformedContentContext ParentContext { get; }

        public GpuChoice GpuChoice { get; }

        public bool RenderMask(
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken? cancelToken)
        {
            // Masks are drawn with the calling thread's Direct2DFactory.PerThread rather than
            // through bufferedDeviceContext, so mask rendering does not use the hardware device.
            return TransformRendererHelper.RenderMask(
                Direct2DFactory.PerThread,
                dstMask,
                renderOffset,
                srcCoverageBounds,
                antialiasMode,
                matrixHelper,
                cancelToken);
        }

        public void RenderContent(
            RegionPtr<ColorBgra> dst,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            Matrix3x2DoubleHelper transformMatrix,
            AffineTransform2DInterpolationMode2 interpolationMode,
            GammaMode gammaMode,
            ICancellationToken? cancelToken)
        {
            // The destination is reinterpreted as ColorPbgra32, the same 32-bit layout treated as
            // premultiplied, which is the format the device context renders into.
            bufferedDeviceContext.Render(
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
        /// The device must support BGRA surfaces and feature level 11_0, provide 8, 16 and 32 bpc
        /// buffer precisions and support all four listed DXGI formats. Multithreaded optimizations
        /// are enabled.
        /// </summary>
        private static IDeviceContextParameters CreateDeviceContextParameters(
            DevicePixelFormat targetPixelFormat,
            bool allowHardwareDevice,
            IDxgiAdapter? preferredHardwareAdapter)
        {
            IDeviceContextParameters deviceContextParameters = new DeviceContextParameters()
            {
                AllowHardwareDevice = allowHardwareDevice,
                PreferredHardwareAdapter = preferredHardwareAdapter,
                CreateDeviceFlag = D3D11CreateDeviceFlag.BgraSupport,
                MinFeatureLevel = D3DFeatureLevel.Level_11_0,
                DeviceContextOptions = DeviceContextOptions.EnableMultithreadedOptimizations,
                RequiredBufferPrecisions = BufferPrecisionMask._8bpc | BufferPrecisionMask._16bpc | BufferPrecisionMask._32bpc,
                RequiredDxgiFormats = DxgiFormatMask.R8G8B8A8_Unorm | DxgiFormatMask.B8G8R8A8_Unorm | DxgiFormatMask.R16G16B16A16_Float | DxgiFormatMask.R32G32B32A32_Float,
                TargetPixelFormat = targetPixelFormat
            };

            return deviceContextParameters;
        }
    }

    private sealed partial class PerThreadSoftwareContext
        : PerThread
    {
        private readonly IDirect2DFactory factory;
        private readonly IBitmap<ColorBgra32> content;
        private readonly IColorProfile contentColorProfile;
        private readonly IColorProfile contentColorProfileLinear;
        private readonly IColorProfile targetColorProfile;
        private readonly IColorProfile targetColorProfileLinear;
        /// <summary>
        /// Created on the first RenderContent call and then kept for the life of this renderer.
        /// </summary>
        private TransformedContentDrawer? drawer;

        public override bool RenderMask(
            RegionPtr<ColorAlpha8> dstMask,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            AntialiasMode antialiasMode,
            Matrix3x2DoubleHelper matrixHelper,
            ICancellationToken? cancelToken)
        {
            return TransformRendererHelper.RenderMask(
                factory,
                dstMask,
                renderOffset,
                srcCoverageBounds,
                antialiasMode,
                matrixHelper,
                cancelToken);
        }

        public override void RenderContent(
            RegionPtr<ColorBgra> dst,
            Point2Int32 renderOffset,
            RectInt32 srcCoverageBounds,
            Matrix3x2DoubleHelper transformMatrix,
            AffineTransform2DInterpolationMode2 interpolationMode,
            GammaMode gammaMode,
            ICancellationToken? cancelToken)
        {
            // The lock is held for the whole draw, including the lazy drawer creation, so drawer
            // state is never touched by two threads at once.
            using var scope = ParentContext.softwareSync.UseLock();

            cancelToken?.ThrowIfCancellationRequested();

            // Tile rectangle in content coordinates. For example, a 256x256 dst at renderOffset
            // (512, 256) covers x 512 to 767 and y 256 to 511.
            var renderRect = new RectInt32(renderOffset, dst.Size);

            DrawingContext.Draw(
                factory,
                dst.Cast<ColorPbgra32>(),
                drawingContext =>
                {
                    cancelToken?.ThrowIfCancellationRequested();

                    // The drawer is created lazily on first draw; later draws reuse it.
                    if (this.drawer is null)
                    {
                        this.drawer = new (
                            this.content,
                            this.contentColorProfile,
                            this.contentColorProfileLinear,
                            this.targetColorProfile,
                            this.targetColorProfileLinear);
                    }

                    // Each Draw makes a new device context, so the drawer drops the resources it
                    // made for the previous one and is bound to this one.
                    this.drawer.InvalidateDeviceResources();
                    using var deviceContext = drawingContext.GetDeviceContext();
                    this.drawer.SetDeviceContext(deviceContext);

                    // Clears the target first, so pixels the transformed image does not cover are
                    // not left holding the old contents of dst.
                    drawingContext.Clear();

                    // BeforeDraw must come before Draw: it writes the crop, interpolation, matrix
                    // and gamma settings into the effects that Draw renders.
                    drawer.BeforeDraw(drawingContext, renderRect, (srcCoverageBounds, interpolationMode, transformMatrix, gammaMode));

                    cancelToken?.ThrowIfCancellationRequested();

                    // Shifts content coordinates so that renderOffset lands on dst's (0, 0). With
                    // offset (512, 256), content pixel (512, 256) is written to dst pixel (0, 0).
                    using (drawingContext.UseTranslateTransform(-renderOffset.X, -renderOffset.Y))
                    {
                        drawer.Draw(drawingContext, renderRect, (srcCoverageBounds, interpolationMode, transformMatrix, gammaMode));
                        cancelToken?.ThrowIfCancellationRequested();
                    }

                    drawer.AfterDraw(drawingContext, renderRect);

                    cancelToken?.ThrowIfCancellationRequested();
                });

            cancelToken?.ThrowIfCancellationRequested();
        }

        public override void Return()
        {
            ParentContext.ReturnPerThreadSoftwareContext(this);
        }
    }

    /// <summary>
    /// Reuses at most one pooled renderer. If the dequeued renderer's GPU choice differs, it is
    /// dropped rather than re-queued, and a new wrapper is built from GetHardwareContext.
    /// </summary>
    private PerThread AcquirePerThreadHardwareContext(GpuChoice gpuChoice)
    {
        if (perThreadHardwareContextCache.TryDequeue(out var context))
        {
            if (context.GpuChoice == gpuChoice)
            {
                return context;
            }
        }

        return new PerThreadHardwareContext(GetHardwareContext(gpuChoice));
    }

    private void ReturnPerThreadHardwareContext(PerThreadHardwareContext perThreadContext)
    {
        // Checked at return time, not acquire time. A renderer acquired before the user changed
        // GPUs is dropped here instead of going back into the pool.
        var currentGpuChoice = AppSettings.Instance.Graphics.RenderingGpuChoice.Value;

        if (perThreadContext.GpuChoice == currentGpuChoice)
        {
            perThreadHardwareContextCache.Enqueue(perThreadContext);
        }
    }

    private PerThread AcquirePerThreadSoftwareContext()
    {
        // Entering software mode releases every pooled hardware renderer.
        FlushHardwareContexts();

        if (this.perThreadSoftwareContextCache.TryDequeue(out var context))
        {
            return context;
        }

        return new PerThreadSoftwareContext(this);
    }

    private void ReturnPerThreadSoftwareContext(PerThreadSoftwareContext perThreadContext)
    {
        perThreadSoftwareContextCache.Enqueue(perThreadContext);
    }

    private void FlushHardwareContexts()
    {
        this.perThreadHardwareContextCache.Clear();
    }

    private void FlushSoftwareContexts()
    {
        this.perThreadSoftwareContextCache.Clear();
    }

    public PerThread AcquirePerThreadContext()
    {
        // Read outside the lock. The lock only guards the cached DXGI objects and the software
        // decision derived from this value.
        var curGpuChoice = AppSettings.Instance.Graphics.RenderingGpuChoice.Value;

        bool softwareMode;
        lock (this.sync)
        {
            // A changed choice discards the factory and adapter. The null checks that follow then
            // recreate both for the new choice.
            if (curGpuChoice != this.gpuChoice)
            {
                this.gpuChoice = curGpuChoice;
                DisposableUtil.Free(ref this.dxgiFactory);
                DisposableUtil.Free(ref this.dxgiAdapter);
                this.useSoftware = null;
            }

            // The adapter is enumerated from this factory, so a new factory also forces a new
            // adapter.
            if (this.dxgiFactory is null)
            {
                this.dxgiFactory = DxgiFactory7.CreateRef();
                DisposableUtil.Free(ref this.dxgiAdapter);
                this.useSoftware = null;
            }

            if (this.dxgiAdapter is null)
            {
                this.dxgiAdapter = curGpuChoice.GetDxgiAdapter(this.dxgiFactory);
                this.useSoftware = null;
            }

            // Computed only when a rebuild cleared it. Software mode is used when the user picked
            // software rendering or when the adapter does not allow hardware acceleration.
            this.useSoftware ??= curGpuChoice.Type == GpuChoiceType.Software || !this.dxgiAdapter.IsHardwareAccelerationAllowed();

            softwareMode = this.useSoftware.Value;
        }

        // Pool access happens outside the lock; the pool queues are concurrent.
        if (softwareMode)
        {
            return AcquirePerThreadSoftwareContext();
        }
        else
        {
            return AcquirePerThreadHardwareContext(curGpuChoice);
        }
    }
}
