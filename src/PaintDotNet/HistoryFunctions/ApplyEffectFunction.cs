using PaintDotNet.ComponentModel;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Renders an initialized effect, with its token, over the active layer inside the selection and
/// records the layer's old pixels in one history item named after the effect. The effect renders
/// into a copy of the layer (a CPU effect through its driver, EffectDriver.Create; a GPU effect
/// through Direct2D, GpuEffectDriver); the copy's selected pixels then replace the layer's.
/// </summary>
internal sealed class ApplyEffectFunction
    : HistoryFunction
{
    private readonly IEffect effect;
    private readonly EffectConfigToken? token;

    public ApplyEffectFunction(IEffect effect, EffectConfigToken? token)
        : base(ActionFlags.None)
    {
        this.effect = effect;
        this.token = token;
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        if (historyWorkspace.ActiveLayer is not BitmapLayer layer)
        {
            return null;
        }

        int layerIndex = historyWorkspace.ActiveLayerIndex;
        IEffectSelectionInfo selection = this.effect.Environment.Selection;
        selection.TryInitializeAntialiasing(false);
        IReadOnlyList<RectInt32> scans = selection.RenderScans;

        using Surface rendered = layer.Surface.Clone();
        using (ILockedBitmap<ColorBgra32> dstBitmap = rendered.CreateRef<ILockedBitmap<ColorBgra32>>())
        using (ILockedBitmap<ColorBgra32> srcBitmap = layer.Surface.CreateRef<ILockedBitmap<ColorBgra32>>())
        {
            if (this.effect is GpuEffect gpuEffect)
            {
                GpuEffectDriver.Render(gpuEffect, this.token, dstBitmap, scans);
            }
            else
            {
                using IEffectDriver driver = EffectDriver.Create(
                    this.effect,
                    dstBitmap,
                    srcBitmap,
                    Result.New(scans),
                    null,
                    false);
                driver.Start(this.token!);
                driver.Join();
            }
        }

        BitmapHistoryMemento memento = new(this.effect.EffectInfo.Name, null, historyWorkspace, layerIndex);

        EnterCriticalRegion();
        foreach (RectInt32 scan in scans)
        {
            rendered.AsRegionPtr().Slice(scan).CopyTo(layer.Surface.AsRegionPtr().Slice(scan));
        }

        layer.Invalidate();
        return memento;
    }
}
