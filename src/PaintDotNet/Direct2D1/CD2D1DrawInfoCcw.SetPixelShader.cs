/*
 * Implements SetPixelShader by checking the shader ID pointer, copying it into a ShaderID, casting
 * the pixel options numerically and calling the managed draw info; an exception is kept and its
 * HResult returned.
 */
using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

internal unsafe partial struct CD2D1DrawInfoCcw
{
    public HRESULT SetPixelShader(Guid* shaderId, D2D1_PIXEL_OPTIONS pixelOptions)
    {
        try
        {
            Validate.IsNotNull(shaderId);
            GetObject().SetPixelShader(new ShaderID(in *shaderId), (PixelOptions)pixelOptions);
            return S.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
