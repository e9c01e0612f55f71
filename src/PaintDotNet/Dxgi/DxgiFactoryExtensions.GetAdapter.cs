using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

// The adapter lookup by index that GetAdapterCount (here) and EnumerateAdapters call on
// any factory: IDxgiFactory itself has no such member, IDxgiFactory1 has GetAdapter.
internal static partial class DxgiFactoryExtensions
{
    /// <summary>
    /// The adapter at this index (IDXGIFactory::EnumAdapters), or null when there is none
    /// (DXGI_ERROR_NOT_FOUND); any other failure throws. The caller owns the adapter.
    /// </summary>
    public static unsafe IDxgiAdapter? GetAdapter(this IDxgiFactory factory, int adapterIndex)
    {
        if (factory is IDxgiFactory1 factory1)
        {
            return factory1.GetAdapter(adapterIndex);
        }

        using ComPtr<IDXGIFactory> spFactory = default;
        factory.GetIUnknown(&spFactory).ThrowOnError();

        using ComPtr<IDXGIAdapter> spAdapter = default;
        HRESULT hr = spFactory.Get()->EnumAdapters((uint)adapterIndex, spAdapter.GetAddressOf());
        if (hr.Value == DXGI.DXGI_ERROR_NOT_FOUND)
        {
            return null;
        }

        hr.ThrowOnError();
        return ComObjectRef.CreateRef<IDxgiAdapter>(spAdapter);
    }
}
