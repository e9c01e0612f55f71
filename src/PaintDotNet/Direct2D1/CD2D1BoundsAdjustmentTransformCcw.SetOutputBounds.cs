using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.CastOperators;

namespace PaintDotNet.Direct2D1;

internal unsafe partial struct CD2D1BoundsAdjustmentTransformCcw
{
    // void ID2D1BoundsAdjustmentTransform.SetOutputBounds(RECT*)
    public void SetOutputBounds(
        RECT* outputBounds)
    {
        // The signature returns void, so a failure is recorded in ExceptionTunnel instead of an
        // HRESULT.
        try
        {
            Validate.IsNotNull(outputBounds);

            GetObject().OutputRect = (RectInt32)__cast(in *outputBounds);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }
}
