using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

unsafe partial struct CD2D1DCRenderTargetCcw
{
    /// <summary>
    /// ID2D1DCRenderTarget::BindDC: the Win32 sub-rectangle becomes the managed rectangle and the
    /// managed device context binds to the DC; an exception becomes the returned HRESULT.
    /// </summary>
    public HRESULT BindDC(HDC hDC, RECT* pSubRect)
    {
        try
        {
            Validate.IsNotNull(pSubRect);

            GetObject().BindDC((nint)hDC, (RectInt32)CastOperators.__cast(in *pSubRect));
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
