/*
 * Exposes a managed IBoundsAdjustmentTransform to Direct2D through the
 * ID2D1BoundsAdjustmentTransform COM interface. GetInputCount forwards to the shared
 * transform-node helper, and GetOutputBounds copies the wrapped object's OutputRect into the
 * caller's RECT. Because this method returns void, failures are caught and passed to
 * ExceptionTunnel instead of propagating to native code.
 */
#nullable enable

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.Marshalling;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.DirectX.D2D1_ANTIALIAS_MODE;
using static TerraFX.Interop.DirectX.D2D1_BITMAP_INTERPOLATION_MODE;
using static TerraFX.Interop.DirectX.D2D1_INTERPOLATION_MODE;
using static TerraFX.Interop.DirectX.D2D1_LAYER_OPTIONS1;
using static PaintDotNet.Interop.CastOperators;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapper(
    typeof(ID2D1BoundsAdjustmentTransform),
    typeof(IBoundsAdjustmentTransform))]
internal unsafe partial struct CD2D1BoundsAdjustmentTransformCcw
    : ID2D1BoundsAdjustmentTransform.Interface,
        IComCallableWrapper<IBoundsAdjustmentTransform>
{
    // UINT32 ID2D1TransformNode.GetInputCount(void)
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint GetInputCount() => CD2D1TransformNodeCcw.GetInputCountImpl(ref this);

    // void ID2D1BoundsAdjustmentTransform.GetOutputBounds(RECT*)
    public void GetOutputBounds(
        RECT* outputBounds)
    {
        try
        {
            // The null check runs before the write, and anything it throws lands in the catch
            // below.
            Validate.IsNotNull(outputBounds);

            *outputBounds = (RECT)__cast(GetObject().OutputRect);
        }
        catch (Exception ex)
        {
            // With no HRESULT to return, the exception is handed off here rather than escaping the
            // COM call.
            ExceptionTunnel.SetException(ex);
        }
    }
}
