// Stand-in for the native layer's shared WIC bitmap (a WIC bitmap over memory that the caller
// owns, which Windows' imaging component and Direct2D draw into). Neither exists on this machine,
// so creating one reports E_NOTIMPL, as a failed native creation would; the callers throw on it.
using PointerToolkit;
using TerraFX.Interop.Windows;

namespace PaintDotNet.RenderingInterop.Direct2DInterop;

internal static unsafe class CWICSharedBitmap
{
    public static HRESULT CreateInstance(
        IUnknown* pUnkOuter,
        uint width,
        uint height,
        double dpiX,
        double dpiY,
        Guid pixelFormat,
        Ptr pScan0,
        uint stride,
        uint bytesPerPixel,
        Guid riid,
        void** ppvObject)
    {
        if (ppvObject is null)
        {
            return E.E_POINTER;
        }

        *ppvObject = null;
        return E.E_NOTIMPL;
    }
}
