using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal static partial class WIC
{
    /// <summary>
    /// Hands out the shared native imaging factory (the one behind ImagingFactory) with a
    /// reference added, which the caller releases.
    /// </summary>
    public static unsafe HRESULT GetImagingFactory(IWICImagingFactory2** ppFactory)
    {
        if (ppFactory == null)
        {
            return E.E_POINTER;
        }

        pImagingFactory->AddRef();
        *ppFactory = pImagingFactory;
        return S.S_OK;
    }
}
