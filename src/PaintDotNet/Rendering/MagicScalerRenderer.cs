/*
 * Wraps a source renderer so its pixels are resampled through a MagicScaler pipeline to the size
 * given in the settings, and exposes the result as another renderer. Each thread lazily builds its
 * own pipeline over one shared pixel source adapter. Render copies the requested region from the
 * calling thread's pipeline output. The Bgra32 subclass lets ColorBgra renderers and regions use
 * the same path by reinterpreting the pixel type.
 */
using System.Threading;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Rendering;

internal sealed class MagicScalerRendererBgra32
    : MagicScalerRenderer<Imaging.ColorBgra32>, IRenderer<ColorBgra>
{
    public MagicScalerRendererBgra32(IRenderer<Imaging.ColorBgra32> renderer, ProcessImageSettings settings)
        : base(renderer, settings)
    {
    }

    public MagicScalerRendererBgra32(IRenderer<ColorBgra> renderer, ProcessImageSettings settings)
        : this(renderer.Reinterpret<ColorBgra, Imaging.ColorBgra32>(), settings)
    {
    }

    public MagicScalerRendererBgra32(IRenderer<Imaging.ColorBgra32> renderer, SizeInt32 newSize, InterpolationSettings? interpolationSettings)
        : base(renderer, newSize, interpolationSettings)
    {
    }

    public MagicScalerRendererBgra32(IRenderer<ColorBgra> renderer, SizeInt32 newSize, InterpolationSettings? interpolationSettings)
        : this(renderer.Reinterpret<ColorBgra, Imaging.ColorBgra32>(), newSize, interpolationSettings)
    {
    }

    public void Render(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
    {
        this.Render(dst.Cast<Imaging.ColorBgra32>(), renderOffset);
    }
}

internal class MagicScalerRenderer<TPixel>
    : Disposable,
      IRenderer<TPixel>
    where TPixel : unmanaged, Imaging.INaturalPixelInfo
{
    private readonly IRenderer<TPixel> renderer;
    private readonly ProcessImageSettings settings;
    private readonly RendererAsPixelSource<TPixel> source;
    private ThreadLocal<ProcessingPipeline>? threadPipeline;

    public MagicScalerRenderer(IRenderer<TPixel> renderer, ProcessImageSettings settings)
    {
        this.renderer = renderer;
        this.source = new RendererAsPixelSource<TPixel>(this.renderer);
        this.settings = settings;
        // trackAllValues is true so that Dispose can enumerate Values and dispose every thread's
        // pipeline.
        this.threadPipeline = new ThreadLocal<ProcessingPipeline>(() => MagicImageProcessor.BuildPipeline(source, this.settings), true);

        GC.SuppressFinalize(this);
    }

    public MagicScalerRenderer(IRenderer<TPixel> renderer, SizeInt32 newSize, InterpolationSettings? interpolationSettings)
        : this(renderer, MagicScalerHelpers.CreateProcessImageSettings(newSize, interpolationSettings))
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.threadPipeline is not null)
        {
            foreach (var pipeline in this.threadPipeline.Values)
            {
                pipeline.Dispose();
            }

            DisposableUtil.Free(ref this.threadPipeline);
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The output size comes from the settings, not the wrapped renderer: a 4000x3000 source with a
    /// 1000x750 settings size reports 1000x750.
    /// </summary>
    public int Width => this.settings.Width;

    public int Height => this.settings.Height;

    public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
    {
        // The first call on a thread builds that thread's pipeline. renderOffset selects which
        // part of the scaled output lands in dst.
        this.threadPipeline!.Value!.PixelSource.CopyPixels(dst, renderOffset);
    }
}
