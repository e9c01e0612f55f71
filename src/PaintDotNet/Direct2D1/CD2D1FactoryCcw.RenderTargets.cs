/*
 * Native structs are reinterpreted through pointer casts as DeviceContextProperties,
 * HwndDeviceContextProperties or DeviceEffectID, and rectangles are converted with __cast. Each
 * created managed object is handed back through GetIUnknown, after which a using declaration
 * releases its own reference. Every render target slot calls a device context factory method and
 * writes the result through the render target out pointer the native caller asked for.
 */
using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The factory slots that hand out render targets and simple geometries, and the effect
/// registration slots. Each follows the pattern of the other members: the out pointer is cleared
/// first, the native arguments are read into the managed types (whose layouts match the native
/// structs), the managed factory does the work, and an exception becomes the returned HRESULT.
/// </summary>
unsafe partial struct CD2D1FactoryCcw
{
    /// <summary>
    /// Example: left 10, top 20, right 110 and bottom 70 become a RectFloat at (10, 20) sized 100
    /// by 50 before the managed factory sees it.
    /// </summary>
    public HRESULT CreateRectangleGeometry(
        D2D_RECT_F* rectangle,
        ID2D1RectangleGeometry** rectangleGeometry)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(rectangle)
                .IsNotNull(rectangleGeometry)
                .Check();

            *rectangleGeometry = null;

            // D2D_RECT_F is left/top/right/bottom; the managed rectangle is location and size.
            RectFloat t_rectangle = (RectFloat)CastOperators.__cast(in *rectangle);
            using IRectangleGeometry t_rectangleGeometry = GetObject()
                .CreateRectangleGeometry(t_rectangle);

            // If GetIUnknown fails, the cleared out pointer stays null and the error comes back as
            // the HRESULT.
            t_rectangleGeometry.GetIUnknown(rectangleGeometry)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    public HRESULT CreateRoundedRectangleGeometry(
        D2D1_ROUNDED_RECT* roundedRectangle,
        ID2D1RoundedRectangleGeometry** roundedRectangleGeometry)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(roundedRectangle)
                .IsNotNull(roundedRectangleGeometry)
                .Check();

            *roundedRectangleGeometry = null;

            // The rounded rectangle goes through __cast and is passed by reference.
            RoundedRect t_roundedRectangle = (RoundedRect)CastOperators.__cast(in *roundedRectangle);

            using IRoundedRectangleGeometry t_roundedRectangleGeometry = GetObject()
                .CreateRoundedRectangleGeometry(in t_roundedRectangle);

            t_roundedRectangleGeometry.GetIUnknown(roundedRectangleGeometry)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// The WIC bitmap is wrapped as an IBitmap, and the render target properties are read in place
    /// as DeviceContextProperties. The managed factory then builds a bitmap device context.
    /// </summary>
    public HRESULT CreateWicBitmapRenderTarget(
        IWICBitmap* target,
        D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties,
        ID2D1RenderTarget** renderTarget)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(target)
                .IsNotNull(renderTargetProperties)
                .IsNotNull(renderTarget)
                .Check();

            *renderTarget = null;

            using IBitmap t_target = ComObjectRef.CreateRef<IBitmap>(target).NotNull();
            using IDeviceContext t_deviceContext = GetObject().CreateBitmapDeviceContext(
                t_target,
                in *(DeviceContextProperties*)renderTargetProperties);

            // The device context is written out under the ID2D1RenderTarget pointer the native
            // caller asked for.
            t_deviceContext.GetIUnknown(renderTarget)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Both property blocks are read in place through pointer casts and passed by reference.
    /// </summary>
    public HRESULT CreateHwndRenderTarget(
        D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties,
        D2D1_HWND_RENDER_TARGET_PROPERTIES* hwndRenderTargetProperties,
        ID2D1HwndRenderTarget** hwndRenderTarget)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(renderTargetProperties)
                .IsNotNull(hwndRenderTargetProperties)
                .IsNotNull(hwndRenderTarget)
                .Check();

            *hwndRenderTarget = null;

            using IHwndDeviceContext t_hwndDeviceContext = GetObject().CreateHwndDeviceContext(
                in *(DeviceContextProperties*)renderTargetProperties,
                in *(HwndDeviceContextProperties*)hwndRenderTargetProperties);

            t_hwndDeviceContext.GetIUnknown(hwndRenderTarget)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    public HRESULT CreateDCRenderTarget(
        D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties,
        ID2D1DCRenderTarget** dcRenderTarget)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(renderTargetProperties)
                .IsNotNull(dcRenderTarget)
                .Check();

            *dcRenderTarget = null;

            using IDCDeviceContext t_dcDeviceContext = GetObject().CreateDCDeviceContext(
                in *(DeviceContextProperties*)renderTargetProperties);

            // As with the other targets, the managed reference is released when the slot ends,
            // after the native pointer has been written.
            t_dcDeviceContext.GetIUnknown(dcRenderTarget)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Copies the property XML and each binding's name into managed strings, reading each up to its
    /// null terminator. The function pointers and the effect factory are passed on as nint values
    /// without being called.
    /// </summary>
    public HRESULT RegisterEffectFromString(
        Guid* classId,
        char* propertyXml,
        D2D1_PROPERTY_BINDING* bindings,
        uint bindingsCount,
        void* effectFactory)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(classId)
                .IsNotNull(propertyXml)
                .Check();

            // A zero count allows bindings to be null.
            int t_bindingsCount = checked((int)bindingsCount);
            // Example: with bindingsCount 2 the pointer must be non-null and two entries are read.
            // A count above int.MaxValue throws at the checked cast before anything is allocated.
            if (t_bindingsCount > 0)
            {
                Validate.IsNotNull(bindings);
            }

            var t_bindings = new NativeEffectPropertyBinding[t_bindingsCount];
            for (int i = 0; i < t_bindingsCount; ++i)
            {
                // Each propertyName must be a null-terminated native string, since new
                // string(char*) reads until it finds the terminator.
                t_bindings[i] = new NativeEffectPropertyBinding(
                    new string(bindings[i].propertyName),
                    (nint)bindings[i].getFunction,
                    (nint)bindings[i].setFunction);
            }

            // The class ID is read in place as a DeviceEffectID. The managed factory receives only
            // the copied XML and bindings, so no native string pointer is passed on.
            GetObject().RegisterEffectFromString(
                in *(DeviceEffectID*)classId,
                new string(propertyXml),
                t_bindings,
                (nint)effectFactory);

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    public HRESULT UnregisterEffect(Guid* classId)
    {
        try
        {
            Validate.IsNotNull(classId);

            // The class ID is reinterpreted in place as a DeviceEffectID and passed by reference.
            GetObject().UnregisterEffect(in *(DeviceEffectID*)classId);

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    /// <summary>
    /// Looks up properties by effect ID through the managed factory; the out pointer is null on any
    /// failure because it is cleared before the lookup.
    /// </summary>
    public HRESULT GetEffectProperties(
        Guid* effectId,
        ID2D1Properties** properties)
    {
        try
        {
            Validate
                .Begin()
                .IsNotNull(effectId)
                .IsNotNull(properties)
                .Check();

            *properties = null;

            using IDeviceEffectProperties t_properties = GetObject()
                .GetEffectProperties(in *(DeviceEffectID*)effectId);

            t_properties.GetIUnknown(properties)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }
}
