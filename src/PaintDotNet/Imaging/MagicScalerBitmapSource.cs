/*
 * Supplies extra resampling kernels and an IBitmapSource that resizes another source through a
 * PhotoSauce.MagicScaler processing pipeline. The wrapper adapts its input as a pixel source once,
 * then builds a pipeline for each calling thread on first use. CopyPixels is served by asking that
 * thread's pipeline for the requested output rectangle. Dispose tears down every pipeline before
 * it releases the pixel source and the input reference.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PhotoSauce.MagicScaler;
using PhotoSauce.MagicScaler.Interpolators;
using System;
using System.Threading;

namespace PaintDotNet.Imaging;

/// <summary>
/// The kernel classes hold no fields, so one shared instance of each serves all callers.
/// </summary>
internal static class MagicKernelInterpolators
{
    public static readonly IInterpolator MagicKernel = new MagicKernelInterpolator();
    public static readonly IInterpolator MagicKernelSharp2013 = new MagicKernelSharp2013Interpolator();
    public static readonly IInterpolator MagicKernelSharp2021 = new MagicKernelSharp2021Interpolator();

    private sealed class MagicKernelInterpolator
        : IInterpolator
    {
        public MagicKernelInterpolator()
        {
        }

        public double Support => 1.5;

        /// <summary>
        /// Piecewise quadratic in the distance x. The branches test only upper bounds, so x is
        /// expected to be non-negative. GetValue(0) is 0.75, both pieces give 0.5 at x 0.5, and
        /// GetValue(1) is 0.125; past Support it returns 0.
        /// </summary>
        public double GetValue(double x)
        {
            if (x <= 0.5)
            {
                return 0.75 - x * x;
            }
            else if (x <= 1.5)
            {
                return 0.5 * ((x - 1.5) * (x - 1.5));
            }

            return 0.0;
        }
    }

    private sealed class MagicKernelSharp2013Interpolator
        : IInterpolator
    {
        public MagicKernelSharp2013Interpolator()
        {
        }

        public double Support => 2.5;

        /// <summary>
        /// Three quadratic pieces out to 2.5. GetValue(0) is 1.0625, GetValue(1) is 0, and the last
        /// piece is negative, for example GetValue(2) is -0.03125.
        /// </summary>
        public double GetValue(double x)
        {
            if (x <= 0.5)
            {
                return 1.0625 - 1.75 * x * x;
            }
            else if (x <= 1.5)
            {
                return 0.25 * (4.0 * (x * x) - 11.0 * x + 7.0);
            }
            else if (x <= 2.5)
            {
                return -0.125 * ((x - 2.5) * (x - 2.5));
            }

            return 0.0;
        }
    }

    private sealed class MagicKernelSharp2021Interpolator
        : IInterpolator
    {
        public MagicKernelSharp2021Interpolator()
        {
        }

        public double Support => 4.5;

        /// <summary>
        /// Five quadratic pieces out to 4.5; GetValue(1), GetValue(2) and GetValue(3) are each 0.
        /// </summary>
        public double GetValue(double x)
        {
            if (x <= 0.5)
            {
                return 1.0017361111111112 - 1.6597222222222223 * (x * x);
            }
            else if (x <= 1.5)
            {
                return 1.0 / 144.0 * (140.0 * x * x - 379.0 * x + 239.0);
            }
            else if (x <= 2.5)
            {
                return -1.0 / 144.0 * (24.0 * x * x - 113.0 * x + 130.0);
            }
            else if (x <= 3.5)
            {
                return  1.0 / 144.0 * (4.0 * x * x - 27.0 * x + 45.0);
            }
            else if (x <= 4.5)
            {
                return -0.0008680555555555555 * (4.0 * x * x - 36.0 * x + 81.0);
            }

            return 0.0;
        }
    }
}

// Although we have MagicScaler dependency of this namespace, we should still only use it
// from within this class. This gives us a single point of dependency.
internal sealed class MagicScalerBitmapSource<TPixel>
    : RefTrackedObject, IBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IBitmapSource<TPixel> source;
    private readonly ProcessImageSettings settings;
    private BitmapSourceAsPixelSource<TPixel> pixelSource;
    private ThreadLocal<ProcessingPipeline> threadPipeline;

    public MagicScalerBitmapSource(
        IBitmapSource<TPixel> source,
        ProcessImageSettings settings)
    {
        this.source = source.CreateRef();
        this.settings = settings;

        // The pixel source is read-only (no support for anything except for CopyPixels()), so we can share it among all threads.
        // Each thread though will get its own processing pipeline which itself is much heavier.
        this.pixelSource = new BitmapSourceAsPixelSource<TPixel>(source);
        // trackAllValues is true, so Dispose can reach every thread's pipeline through Values.
        this.threadPipeline = new ThreadLocal<ProcessingPipeline>(() => MagicImageProcessor.BuildPipeline(this.pixelSource, this.settings), true);

        // Finalization is suppressed, so the resources here are released only through Dispose.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Builds settings for newSize with companded gamma and hybrid scaling off; interpolation comes
    /// from the given settings.
    /// </summary>
    public MagicScalerBitmapSource(
        IBitmapSource<TPixel> source,
        SizeInt32 newSize,
        InterpolationSettings? interpolationSettings)
        : this(source, MagicScalerHelpers.CreateProcessImageSettings(newSize, interpolationSettings, GammaMode.Companded, HybridScaleMode.Off, false))
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (this.threadPipeline is not null)
            {
                // The pipelines are built over pixelSource, so they are disposed before it is
                // freed below.
                foreach (var pipeline in this.threadPipeline.Values)
                {
                    pipeline.Dispose();
                }

                DisposableUtil.Free(ref this.threadPipeline);
            }
        }

        DisposableUtil.Free(ref this.source, disposing);
        DisposableUtil.Free(ref this.pixelSource, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// The output size comes from the settings, not from the source.
    /// </summary>
    public SizeInt32 Size => new((int)settings.Width, (int)settings.Height);

    public Vector2Double Resolution => new(96.0d, 96.0d);

    public IPalette GetPalette() => null!;

    public unsafe void CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect)
    {
        // A null rectangle means the whole output.
        CopyPixelsImpl(
            pBuffer,
            bufferStride,
            bufferSize,
            srcRect ?? new RectInt32(Point2Int32.Zero, this.Size));
    }

    private unsafe void CopyPixelsImpl(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        RectInt32 srcRect)
    {
        // Value builds this thread's pipeline on first access, and later calls on the same thread
        // reuse it.
        var pipeline = this.threadPipeline.Value!;
        // The buffer is wrapped as a region the size of srcRect with the caller's stride. The
        // pipeline then fills it starting at srcRect's location in output coordinates.
        var regionDst = new RegionPtr<TPixel>((TPixel*)pBuffer, srcRect.Size, bufferStride);
        pipeline.PixelSource.CopyPixels(regionDst, srcRect.Location);
    }

    unsafe void IBitmapSource.CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect)
    {
        this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}
