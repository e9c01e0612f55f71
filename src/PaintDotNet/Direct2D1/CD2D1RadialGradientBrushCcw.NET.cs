/*
 * Exposes a managed IRadialGradientBrush object to native Direct2D callers through the
 * ID2D1RadialGradientBrush COM interface. Factory, opacity and transform calls are passed to
 * helpers shared with the other resource and brush wrappers. The radial-specific members read or
 * write the object returned by GetObject(). Any exception they raise is caught and handed to
 * ExceptionTunnel rather than thrown to the native caller. A module initializer registers the
 * wrapper factory when the assembly loads, so it is available before any brush is wrapped.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1RadialGradientBrush, IRadialGradientBrush>]
internal unsafe partial struct CD2D1RadialGradientBrushCcw
    : ID2D1RadialGradientBrush.Interface
{
    /// <summary>
    /// Passing this struct by ref lets the shared helper work on the wrapper in place rather than
    /// on a copy.
    /// </summary>
    public void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl<CD2D1RadialGradientBrushCcw>(ref this, factory);
    }

    /// <summary>
    /// Opacity and transform are common to all brushes, so these calls go to the brush helpers
    /// instead of repeating their logic here.
    /// </summary>
    public void SetOpacity(float opacity)
    {
        CD2D1BrushCcw.SetOpacityImpl<CD2D1RadialGradientBrushCcw>(ref this, opacity);
    }

    public void SetTransform(D2D_MATRIX_3X2_F* transform)
    {
        CD2D1BrushCcw.SetTransformImpl<CD2D1RadialGradientBrushCcw>(ref this, transform);
    }

    public float GetOpacity()
    {
        return CD2D1BrushCcw.GetOpacityImpl<CD2D1RadialGradientBrushCcw>(ref this);
    }

    public void GetTransform(D2D_MATRIX_3X2_F* transform)
    {
        CD2D1BrushCcw.GetTransformImpl<CD2D1RadialGradientBrushCcw>(ref this, transform);
    }

    public void SetCenter(D2D_POINT_2F center)
    {
        // The exception is caught so that it does not unwind into the native caller, which only
        // sees a void return.
        try
        {
            // Unsafe.BitCast copies the bits of the point without any conversion, so a center of
            // (10, 20) is stored unchanged.
            GetObject().Center = Unsafe.BitCast<D2D_POINT_2F, PaintDotNet.Rendering.Point2Float>(center);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetGradientOriginOffset(D2D_POINT_2F gradientOriginOffset)
    {
        try
        {
            GetObject().GradientOriginOffset = Unsafe.BitCast<D2D_POINT_2F, PaintDotNet.Rendering.Point2Float>(gradientOriginOffset);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetRadiusX(float radiusX)
    {
        try
        {
            GetObject().RadiusX = radiusX;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetRadiusY(float radiusY)
    {
        try
        {
            GetObject().RadiusY = radiusY;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public D2D_POINT_2F GetCenter()
    {
        try
        {
            return Unsafe.BitCast<PaintDotNet.Rendering.Point2Float, D2D_POINT_2F>(GetObject().Center);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // On failure the caller gets a zeroed point, which looks the same as a real (0, 0)
            // value.
            return default;
        }
    }

    public D2D_POINT_2F GetGradientOriginOffset()
    {
        try
        {
            return Unsafe.BitCast<PaintDotNet.Rendering.Point2Float, D2D_POINT_2F>(GetObject().GradientOriginOffset);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public float GetRadiusX()
    {
        try
        {
            return GetObject().RadiusX;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // A failed read returns a radius of 0.
            return default;
        }
    }

    public float GetRadiusY()
    {
        try
        {
            return GetObject().RadiusY;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public void GetGradientStopCollection(ID2D1GradientStopCollection** gradientStopCollection)
    {
        try
        {
            // A null out-pointer is rejected here, and the resulting exception is tunneled by the
            // catch below.
            Validate.IsNotNull(gradientStopCollection, nameof(gradientStopCollection));
            *gradientStopCollection = default;
            // ThrowOnError turns a failed HRESULT into an exception, which then takes the same
            // tunneling path.
            ComObject.GetIUnknown<ID2D1GradientStopCollection>(GetObject().GradientStopCollection, gradientStopCollection).ThrowOnError();
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        Guid iidThis = __uuidof<ID2D1RadialGradientBrush>();
        
        // The two inherited interface IDs are registered next to iidThis because the wrapper also
        // implements ID2D1Brush and ID2D1Resource.
        InlineArray2<Guid> iidImplemented = default;
        iidImplemented[0] = __uuidof<ID2D1Brush>();
        iidImplemented[1] = __uuidof<ID2D1Resource>();
        ComObject.RegisterCcwFactory<CD2D1RadialGradientBrushCcw, IRadialGradientBrush>(iidThis, iidImplemented);
    }
}
