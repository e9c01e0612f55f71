using System;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal unsafe partial struct CWICBitmapFrameEncodeCcw
{
    /// <summary>
    /// Asks for the format in *pPixelFormat and writes back the format the frame will use, which
    /// may differ from the one asked for.
    /// </summary>
    public HRESULT SetPixelFormat(Guid* pPixelFormat)
    {
        try
        {
            if (pPixelFormat == null)
            {
                return E.E_INVALIDARG;
            }

            GetObject().SetPixelFormat(in *(PixelFormat*)pPixelFormat, out PixelFormat actualPixelFormat);
            *(PixelFormat*)pPixelFormat = actualPixelFormat;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
}
