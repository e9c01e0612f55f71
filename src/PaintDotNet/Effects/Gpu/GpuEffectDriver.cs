using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Drives a GPU effect: its environment draws on a Direct2D device context over a CPU bitmap the
/// size of the document (CreateEnvironment); Render gives the effect its token and render info,
/// draws it over the selection's bounds, and copies the selected pixels it drew into the
/// destination. On Linux the run stops at its first Direct2D call, the factory.
/// </summary>
internal static class GpuEffectDriver
{
    public static GpuEffectEnvironment CreateEnvironment(IEffectEnvironment2 environment)
    {
        using IDirect2DFactory factory = PaintDotNet.Direct2D1.Direct2DFactory.Create();
        using ILockedBitmap<ColorPbgra32> target = BitmapAllocator.Allocate<ColorPbgra32>(environment.Document.Size, BitmapAllocationOptions.ZeroInitialize);
        using IDeviceContext deviceContext = factory.CreateBitmapDeviceContext(target);
        return GpuEffectEnvironment.Create(environment, deviceContext, factory, target);
    }

    public static void Render(GpuEffect effect, EffectConfigToken? token, ILockedBitmap<ColorBgra32> dstBitmap, IReadOnlyList<RectInt32> scans)
    {
        GpuEffectEnvironment environment = (GpuEffectEnvironment)((IEffect)effect).Environment;
        RectInt32 bounds = environment.Selection.RenderBounds;

        effect.SetToken(token);
        effect.InitializeRenderInfo();

        IDeviceContext deviceContext = environment.DeviceContext;
        using IDeviceContext2 deviceContext2 = deviceContext.CreateRef<IDeviceContext2>();
        deviceContext.BeginDraw();
        try
        {
            effect.Draw(deviceContext2, bounds);
        }
        finally
        {
            deviceContext.EndDraw();
        }

        // The effect's output is straight alpha in the document's colour context (GpuEffect.Draw
        // post-processes it so), copied into the target as it is.
        RegionPtr<ColorBgra32> drawn = environment.Target.AsRegionPtr().Cast<ColorBgra32>();
        RegionPtr<ColorBgra32> dst = dstBitmap.AsRegionPtr();
        foreach (RectInt32 scan in scans)
        {
            drawn.Slice(scan).CopyTo(dst.Slice(scan));
        }
    }
}
