/*
 * Wraps a managed IDeviceBrush so Direct2D can call it as an ID2D1Brush, forwarding each interface
 * method to a static generic helper. The helpers take the wrapper by ref and need only
 * IComGetObject<IDeviceBrush>, so any wrapper type meeting that constraint can reuse them. Each
 * helper reads or writes the wrapped brush directly and catches exceptions for ExceptionTunnel,
 * since these methods return void or a float.
 */
#nullable enable

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.Marshalling;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Effects.Builtin;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.DirectX.D2D1_ANTIALIAS_MODE;
using static TerraFX.Interop.DirectX.D2D1_BITMAP_INTERPOLATION_MODE;
using static TerraFX.Interop.DirectX.D2D1_INTERPOLATION_MODE;
using static TerraFX.Interop.DirectX.D2D1_LAYER_OPTIONS1;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapper(
    typeof(ID2D1Brush),
    typeof(IDeviceBrush))]
internal unsafe partial struct CD2D1BrushCcw
    : ID2D1Brush.Interface,
        IComCallableWrapper<IDeviceBrush>
{
    // void ID2D1Resource.GetFactory(ID2D1Factory**)
    public void GetFactory(
        ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);

    // void ID2D1Brush.SetOpacity(float)
    public void SetOpacity(float opacity) => SetOpacityImpl(ref this, opacity);

    // void ID2D1Brush.SetTransform(D2D_MATRIX_3X2_F*)
    public void SetTransform(
        D2D_MATRIX_3X2_F* transform) => SetTransformImpl(ref this, transform);

    // float ID2D1Brush.GetOpacity(void)
    public float GetOpacity() => GetOpacityImpl(ref this);

    // void ID2D1Brush.GetTransform(D2D_MATRIX_3X2_F*)
    public void GetTransform(
        D2D_MATRIX_3X2_F* transform) => GetTransformImpl(ref this, transform);

    internal static void SetOpacityImpl<
        TSelf>(
        ref TSelf self,
        float opacity)
        where TSelf : unmanaged, IComGetObject<IDeviceBrush>
    {
        try
        {
            // The value is stored as given; no clamping happens here.
            self.GetObject().Opacity = opacity;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    internal static void SetTransformImpl<
        TSelf>(
        ref TSelf self,
        D2D_MATRIX_3X2_F* transform)
        where TSelf : unmanaged, IComGetObject<IDeviceBrush>
    {
        try
        {
            Validate.IsNotNull(transform);

            // The pointer cast reinterprets the native matrix as Matrix3x2Float, so both types
            // must share one layout.
            self.GetObject().Transform = *(Matrix3x2Float*)transform;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    internal static float GetOpacityImpl<
        TSelf>(
        ref TSelf self)
        where TSelf : unmanaged, IComGetObject<IDeviceBrush>
    {
        try
        {
            return self.GetObject().Opacity;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // On failure the caller receives an opacity of 0.
            return default;
        }
    }

    internal static void GetTransformImpl<
        TSelf>(
        ref TSelf self,
        D2D_MATRIX_3X2_F* transform)
        where TSelf : unmanaged, IComGetObject<IDeviceBrush>
    {
        try
        {
            // Checked before the BitCast write; Unsafe.BitCast also requires both matrix types to
            // have the same size.
            Validate.IsNotNull(transform);

            *transform = Unsafe.BitCast<Matrix3x2Float, D2D_MATRIX_3X2_F>(self.GetObject().Transform);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }
}
