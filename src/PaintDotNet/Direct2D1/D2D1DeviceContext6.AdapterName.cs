using System;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

internal partial class D2D1DeviceContext6
{
    /// <summary>
    /// The adapter's description (its name as the driver gives it), up to the first null of
    /// DXGI_ADAPTER_DESC.Description.
    /// </summary>
    private static unsafe string GetAdapterName(IDXGIAdapter* pDxgiAdapter)
    {
        DXGI_ADAPTER_DESC desc;
        pDxgiAdapter->GetDesc(&desc).ThrowOnError();
        var description = new ReadOnlySpan<char>(desc.Description, 128);
        int length = description.IndexOf('\0');
        return new string(length >= 0 ? description[..length] : description);
    }

    /// <summary>
    /// For a device that does not hand out its DXGI device: the adapter is reached through the
    /// context's target, when it is a bitmap over a DXGI surface (surface, its device, its
    /// adapter). Without such a target the adapter is not known and the name is empty.
    /// </summary>
    private static unsafe string GetAdapterNameIndirect(ID2D1DeviceContext6* pDeviceContext)
    {
        using ComPtr<ID2D1Image> target = default;
        pDeviceContext->GetTarget(target.GetAddressOf());
        if (target.Get() == null)
        {
            return string.Empty;
        }

        using ComPtr<ID2D1Bitmap1> bitmap = default;
        if (target.As(&bitmap).FAILED)
        {
            return string.Empty;
        }

        using ComPtr<IDXGISurface> surface = default;
        if (bitmap.Get()->GetSurface(surface.GetAddressOf()).FAILED || surface.Get() == null)
        {
            return string.Empty;
        }

        using ComPtr<IDXGIDevice> dxgiDevice = default;
        if (surface.Get()->GetDevice(__uuidof<IDXGIDevice>(), (void**)dxgiDevice.GetAddressOf()).FAILED)
        {
            return string.Empty;
        }

        return GetAdapterName(dxgiDevice.Get());
    }
}
