using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal static partial class WIC
{
    /// <summary>
    /// The SDK version that asks windowscodecs.dll for the version 2 factory (wincodec.h's
    /// WINCODEC_SDK_VERSION2).
    /// </summary>
    private const uint WINCODEC_SDK_VERSION2 = 0x0237;

    /// <summary>
    /// Creates the native imaging factory through the export of the windowscodecs.dll that was
    /// loaded from System32 (hWindowsCodecsDLL), and returns it as IWICImagingFactory2 in
    /// <paramref name="ppFactory"/>, which the caller then owns.
    /// </summary>
    private static unsafe HRESULT CreateImagingFactory(IWICImagingFactory2** ppFactory)
    {
        if (ppFactory == null)
        {
            return E.E_POINTER;
        }

        *ppFactory = null;

        var pfnCreate = (delegate* unmanaged[Stdcall]<uint, IWICImagingFactory**, HRESULT>)NativeLibrary.GetExport(
            hWindowsCodecsDLL,
            "WICCreateImagingFactory_Proxy");

        using ComPtr<IWICImagingFactory> spFactory = default;
        HRESULT hr = pfnCreate(WINCODEC_SDK_VERSION2, spFactory.GetAddressOf());
        if (hr.FAILED)
        {
            return hr;
        }

        return spFactory.CopyTo(ppFactory);
    }
}
