using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The entry point that creates the Direct2D factory (ID2D1Factory7) through d2d1.dll and wraps it.
/// On Linux there is no d2d1.dll, so the call fails there.
/// </summary>
internal static unsafe class D2D1
{
    public static IDirect2DFactory CreateFactory7(FactoryType factoryType, FactoryOptions factoryOptions)
    {
        D2D1_FACTORY_OPTIONS options = new() { debugLevel = (D2D1_DEBUG_LEVEL)factoryOptions.DebugLevel };
        using ComPtr<ID2D1Factory7> spFactory = default;
        D2D1CreateFactory((D2D1_FACTORY_TYPE)factoryType, __uuidof<ID2D1Factory7>(), &options, (void**)spFactory.GetAddressOf())
            .ThrowOnError();

        // The wrapper takes its own reference; spFactory releases this call's one.
        return D2D1Factory7.Create(spFactory.Get());
    }
}
