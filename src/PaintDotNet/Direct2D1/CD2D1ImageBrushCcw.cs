/*
 * Exposes a managed image brush to native Direct2D callers as a COM-callable wrapper for
 * ID2D1ImageBrush. Each native method forwards to the wrapped object from GetObject, converting
 * native enums, rectangles and image pointers to and from their managed forms. Resource and brush
 * members reuse shared helpers in CD2D1ResourceCcw and CD2D1BrushCcw. Methods that do their own
 * work catch every exception and hand it to ExceptionTunnel instead of letting it cross the native
 * boundary. A module initializer registers the wrapper factory when the module loads.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

using Windows = TerraFX.Interop.Windows.Windows;

[ComCallableWrapperImpl<ID2D1ImageBrush, IImageBrush>]
internal partial struct CD2D1ImageBrushCcw
{
    public unsafe void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);

    public void SetOpacity(float opacity) => CD2D1BrushCcw.SetOpacityImpl(ref this, opacity);

    public unsafe void SetTransform(D2D_MATRIX_3X2_F* transform) => CD2D1BrushCcw.SetTransformImpl(ref this, transform);

    public unsafe void SetImage(ID2D1Image* image)
    {
        try
        {
            // The managed reference wrapping the caller's image is released when this scope ends.
            using var deviceImage = ComObjectRef.CreateRef<IDeviceImage>(image);
            GetObject().SetImage(deviceImage);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetExtendModeX(D2D1_EXTEND_MODE extendModeX)
    {
        try
        {
            // The enum cast converts by numeric value between the native and managed extend modes.
            GetObject().ExtendModeX = (ExtendMode)extendModeX;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetExtendModeY(D2D1_EXTEND_MODE extendModeY)
    {
        try
        {
            GetObject().ExtendModeY = (ExtendMode)extendModeY;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public void SetInterpolationMode(D2D1_INTERPOLATION_MODE interpolationMode)
    {
        try
        {
            GetObject().InterpolationMode = (InterpolationMode)interpolationMode;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public float GetOpacity() => CD2D1BrushCcw.GetOpacityImpl(ref this);

    public unsafe void GetTransform(D2D_MATRIX_3X2_F* transform) => CD2D1BrushCcw.GetTransformImpl(ref this, transform);

    public unsafe void GetImage(ID2D1Image** image)
    {
        try
        {
            // The output is set to null before any other work, so a later failure leaves the
            // caller holding null.
            Validate.IsNotNull(image);
            *image = null;

            using var deviceImage = GetObject().GetImage();
            // A failing HRESULT becomes an exception, which the catch below passes to the tunnel.
            ComObject.GetIUnknown<ID2D1Image>(deviceImage, image).ThrowOnError();
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public D2D1_EXTEND_MODE GetExtendModeX()
    {
        try
        {
            return (D2D1_EXTEND_MODE)GetObject().ExtendModeX;
        }
        catch (Exception ex)
        {
            // The native signature returns the enum directly with no error code, so the exception
            // goes to the tunnel and default is returned.
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public D2D1_EXTEND_MODE GetExtendModeY()
    {
        try
        {
            return (D2D1_EXTEND_MODE)GetObject().ExtendModeY;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public D2D1_INTERPOLATION_MODE GetInterpolationMode()
    {
        try
        {
            return (D2D1_INTERPOLATION_MODE)GetObject().InterpolationMode;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return default;
        }
    }

    public unsafe void GetSourceRectangle(D2D_RECT_F* sourceRectangle)
    {
        try
        {
            Validate.IsNotNull(sourceRectangle);
            // The managed rectangle is converted to the native layout through CastOperators before
            // being written to the caller's pointer.
            var sourceRectangleF = GetObject().SourceRectangle;
            *sourceRectangle = (D2D_RECT_F)CastOperators.__cast(in sourceRectangleF);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        // ModuleInitializer runs this once at module load, before any wrapper is created.
        var riid = Windows.__uuidof<ID2D1ImageBrush>();
        // The same factory also answers for the ID2D1Brush and ID2D1Resource base interfaces.
        ComObject.RegisterCcwFactory<CD2D1ImageBrushCcw, IImageBrush>(riid, [Windows.__uuidof<ID2D1Brush>(), Windows.__uuidof<ID2D1Resource>()]);
    }
}
