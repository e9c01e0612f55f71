/*
 * Exposes a managed Direct2D factory (IDirect2DFactory) to native callers as a COM object
 * implementing ID2D1Factory7. Most methods follow one path: validate pointer arguments, null the
 * out pointer, and convert native structs to managed ones by bit cast or field copy. They then
 * wrap incoming COM pointers as managed references, call the matching method on the object from
 * GetObject(), and write the result back through GetIUnknown. Methods that do real work catch
 * every exception, record it with SetException and return its HResult, so failures reach the
 * caller as error codes. The numbered private methods forward to the shared implementations, and a
 * module initializer registers the wrapper for the factory interface IIDs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.ERROR;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1Factory7, IDirect2DFactory>]
internal partial struct CD2D1FactoryCcw:
    ID2D1Factory7.Interface,
    INativeGuid,
    IComCallableWrapper<IDirect2DFactory>,
    IComGetObject<IDirect2DFactory>
{
    /// <summary>
    /// Does nothing and reports the call as unsupported with E_NOTIMPL.
    /// </summary>
    public HRESULT ReloadSystemMetrics()
    {
        return E_NOTIMPL;
    }

    /// <summary>
    /// Reports a fixed 96 DPI on both axes instead of querying any display. Each out pointer is
    /// written only when it is non-null, so a caller may ask for just one axis.
    /// </summary>
    public unsafe void GetDesktopDpi(
        float* dpiX,
        float* dpiY)
    {
        if (dpiX is not null)
        {
            *dpiX = 96.0f;
        }

        if (dpiY is not null)
        {
            *dpiY = 96.0f;
        }
    }

    public unsafe HRESULT CreateEllipseGeometry(
        D2D1_ELLIPSE* ellipse,
        ID2D1EllipseGeometry** ellipseGeometry)
    {
        try
        {
            // The chained Begin/IsNotNull/Check form runs both null checks, and a failure throws
            // into the catch below. The out pointer is cleared only after validation, so a later
            // failure leaves the caller holding null rather than stale memory.
            Validate
                .Begin()
                .IsNotNull(ellipse)
                .IsNotNull(ellipseGeometry)
                .Check();

            *ellipseGeometry = null;

            using IEllipseGeometry t_ellipseGeometry = GetObject()
                .CreateEllipseGeometry(Unsafe.BitCast<D2D1_ELLIPSE, Ellipse>(*ellipse));

            // Writes the native interface pointer into the caller's out parameter. The using
            // declaration disposes the managed wrapper when the method returns, which is after the
            // pointer has been written.
            t_ellipseGeometry.GetIUnknown(ellipseGeometry)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            // Records the exception before its HResult is returned, turning a managed failure into
            // a COM error code for the native caller.
            ex.SetException();
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateGeometryGroup(
        D2D1_FILL_MODE fillMode,
        ID2D1Geometry** geometries,
        uint geometriesCount,
        ID2D1GeometryGroup** geometryGroup)
    {
        try
        {
            // Only the out pointer is required up front. Whether geometries may be null depends on
            // the count checked below.
            Validate
                .IsNotNull(geometryGroup);

            *geometryGroup = null;

            // The checked cast turns a count above int.MaxValue, such as 0x80000000, into an
            // OverflowException, which the catch returns as its HResult.
            int t_geometriesCount = checked((int)geometriesCount);

            // A null geometries array is accepted only when the count is zero, and the loop below
            // then never reads it.
            if (t_geometriesCount > 0)
            {
                Validate
                    .IsNotNull(geometries);
            }

            // zeroFill makes any slot not yet filled hold null. A count of zero gives an empty
            // array, which produces an empty group.
            using var t_geometries = new RentedArray<IGeometry>(t_geometriesCount, zeroFill: true);

            for (int i = 0; i < t_geometriesCount; ++i)
            {
                // Each native geometry is wrapped as a managed IGeometry reference. NotNull throws
                // on a null entry, which ends the call with that exception's HResult.
                t_geometries[i] = ComObjectRef.CreateRef<IGeometry>(geometries[i])
                    .NotNull();
            }

            // The group is built from the wrapped references. Those temporary references are freed
            // right after, because the group no longer needs the caller's pointers through them.
            using var t_geometryGroup = GetObject()
                .CreateGeometryGroup((FillMode)fillMode, t_geometries);

            // cleanup temporary references
            t_geometries.Span.FreeContents();

            t_geometryGroup.GetIUnknown(geometryGroup)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateTransformedGeometry(
        ID2D1Geometry* sourceGeometry,
        D2D_MATRIX_3X2_F* transform,
        ID2D1TransformedGeometry** transformedGeometry)
    {
        try
        {
            // All three pointers must be non-null. The transform is dereferenced and bit-cast, so
            // D2D_MATRIX_3X2_F and Matrix3x2Float must have the same size.
            Validate
                .Begin()
                .IsNotNull(sourceGeometry)
                .IsNotNull(transform)
                .IsNotNull(transformedGeometry)
                .Check();

            *transformedGeometry = null;

            using IGeometry t_sourceGeometry = ComObjectRef.CreateRef<IGeometry>(sourceGeometry)
                .NotNull();

            using ITransformedGeometry t_transformedGeometry = GetObject()
                .CreateTransformedGeometry(
                    t_sourceGeometry,
                    Unsafe.BitCast<D2D_MATRIX_3X2_F, Matrix3x2Float>(*transform));

            t_transformedGeometry.GetIUnknown(transformedGeometry)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreatePathGeometry(
        ID2D1PathGeometry** pathGeometry)
    {
        try
        {
            // ID2D1PathGeometry overload. A fresh managed path geometry is returned through the
            // out pointer.
            Validate
                .IsNotNull(pathGeometry);

            *pathGeometry = null;

            using IPathGeometry t_pathGeometry = GetObject()
                .CreatePathGeometry();

            t_pathGeometry.GetIUnknown(pathGeometry)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateStrokeStyle(
        D2D1_STROKE_STYLE_PROPERTIES* strokeStyleProperties,
        float* dashes,
        uint dashesCount,
        ID2D1StrokeStyle** strokeStyle)
    {
        try
        {
            // Properties and out pointer are mandatory. dashes is checked separately because it
            // may be null when dashesCount is zero.
            Validate
                .Begin()
                .IsNotNull(strokeStyleProperties)
                .IsNotNull(strokeStyle)
                .Check();

            *strokeStyle = null;

            // Same overflow rule as the geometry count: a value above int.MaxValue throws, and the
            // checked count then sizes the dash span.
            int t_dashesCount = checked((int)dashesCount);
            // With a zero count, a null dashes pointer yields an empty ReadOnlySpan, so no dash
            // memory is read.
            if (t_dashesCount > 0)
            {
                Validate
                    .IsNotNull(dashes);
            }

            // The version-0 properties struct has no transform type field, so it is copied field
            // by field with enum casts, and StrokeTransformType.Normal fills the missing value.
            var t_strokeStyleProperties = new StrokeStyleProperties(
                (Direct2D.CapStyle)(*strokeStyleProperties).startCap,
                (Direct2D.CapStyle)(*strokeStyleProperties).endCap,
                (Direct2D.CapStyle)(*strokeStyleProperties).dashCap,
                (LineJoin)(*strokeStyleProperties).lineJoin,
                (*strokeStyleProperties).miterLimit,
                (Direct2D.DashStyle)(*strokeStyleProperties).dashStyle,
                (*strokeStyleProperties).dashOffset,
                StrokeTransformType.Normal
            );

            using IStrokeStyle t_strokeStyle = GetObject().CreateStrokeStyle(
                in t_strokeStyleProperties,
                new ReadOnlySpan<float>(dashes, t_dashesCount));

            t_strokeStyle.GetIUnknown(strokeStyle)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateDrawingStateBlock(
        D2D1_DRAWING_STATE_DESCRIPTION* drawingStateDescription,
        IDWriteRenderingParams* textRenderingParams,
        ID2D1DrawingStateBlock** drawingStateBlock)
    {
        try
        {
            // Only the out pointer is mandatory. Both the description and the rendering params may
            // be null.
            Validate
                .IsNotNull(drawingStateBlock);

            *drawingStateBlock = null;

            // A null description passes null to the managed factory, leaving the choice of state
            // to it.
            DrawingStateDescription? t_drawingStateDescription = null;

            if (drawingStateDescription is not null)
            {
                // The version-0 description lacks primitive blend and unit mode, so those two
                // values come from DrawingStateDescription.Default while the rest is copied from
                // the caller.
                var t_default = DrawingStateDescription.Default;

                t_drawingStateDescription = new(
                    (Direct2D.AntialiasMode)(*drawingStateDescription).antialiasMode,
                    (TextAntialiasMode)(*drawingStateDescription).textAntialiasMode,
                    (*drawingStateDescription).tag1,
                    (*drawingStateDescription).tag2,
                    Unsafe.BitCast<D2D_MATRIX_3X2_F, Matrix3x2Float>((*drawingStateDescription).transform),
                    t_default.PrimitiveBlend,
                    t_default.UnitMode
                );
            }

            // No NotNull follows here, unlike the other wrapped pointers, so a null
            // textRenderingParams is passed through to the factory.
            using var t_textRenderingParams = ComObjectRef.CreateRef<ITextRenderingParameters>(textRenderingParams);

            using IDrawingStateBlock t_drawingStateBlock = GetObject().CreateDrawingStateBlock(
                t_drawingStateDescription,
                t_textRenderingParams);

            t_drawingStateBlock.GetIUnknown(drawingStateBlock)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    private unsafe HRESULT CreateDrawingStateBlock2(
        D2D1_DRAWING_STATE_DESCRIPTION* drawingStateDescription,
        IDWriteRenderingParams* textRenderingParams,
        ID2D1DrawingStateBlock** drawingStateBlock)
    {
        // Forwards unchanged to the CreateDrawingStateBlock overload with the same signature.
        return CreateDrawingStateBlock(
            drawingStateDescription,
            textRenderingParams,
            drawingStateBlock);
    }

    public unsafe HRESULT CreateDxgiSurfaceRenderTarget(
        IDXGISurface* dxgiSurface,
        D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties,
        ID2D1RenderTarget** renderTarget)
    {
        // Clears the out pointer when one is supplied, so callers see null alongside the E_NOTIMPL
        // result.
        if (renderTarget is not null)
        {
            *renderTarget = null;
        }

        return E_NOTIMPL;
    }

    public unsafe HRESULT CreateDevice(
        IDXGIDevice* dxgiDevice,
        ID2D1Device** d2dDevice)
    {
        // Forwards to the shared generic implementation, with TDevice choosing the device
        // interface the pointer is written as.
        return CreateDeviceImpl<ID2D1Device>(dxgiDevice, d2dDevice);
    }

    /// <summary>
    /// Shared body for every CreateDevice version. The managed factory produces one IDevice, and
    /// only the interface type written to the caller's pointer varies with TDevice.
    /// </summary>
    private unsafe HRESULT CreateDeviceImpl<TDevice>(
        IDXGIDevice* dxgiDevice,
        TDevice** d2dDevice)
        where TDevice : unmanaged, IUnknown.Interface
    {
        try
        {
            // Both the DXGI device and the out pointer are required, and the DXGI device is
            // wrapped with NotNull before use.
            Validate
                .Begin()
                .IsNotNull(dxgiDevice)
                .IsNotNull(d2dDevice)
                .Check();

            *d2dDevice = null;

            using IDxgiDevice t_dxgiDevice = ComObjectRef.CreateRef<IDxgiDevice>(dxgiDevice)
                .NotNull();

            using IDevice t_device = GetObject().CreateDevice(t_dxgiDevice);

            t_device.GetIUnknown(d2dDevice)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateStrokeStyle(
        D2D1_STROKE_STYLE_PROPERTIES1* strokeStyleProperties,
        float* dashes,
        uint dashesCount,
        ID2D1StrokeStyle1** strokeStyle)
    {
        try
        {
            // Version-1 overload, validated the same way as the version-0 stroke style.
            Validate
                .Begin()
                .IsNotNull(strokeStyleProperties)
                .IsNotNull(strokeStyle)
                .Check();

            *strokeStyle = null;

            // Checked conversion and null-dashes rule as in the version-0 overload.
            int t_dashesCount = checked((int)dashesCount);
            if (t_dashesCount > 0)
            {
                Validate
                    .IsNotNull(dashes);
            }

            using IStrokeStyle t_strokeStyle = GetObject().CreateStrokeStyle(
                Unsafe.BitCast<D2D1_STROKE_STYLE_PROPERTIES1, StrokeStyleProperties>(*strokeStyleProperties),
                new ReadOnlySpan<float>(dashes, t_dashesCount));

            t_strokeStyle.GetIUnknown(strokeStyle)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    private unsafe HRESULT CreateStrokeStyle1(
        D2D1_STROKE_STYLE_PROPERTIES1* strokeStyleProperties,
        float* dashes,
        uint dashesCount,
        ID2D1StrokeStyle1** strokeStyle)
    {
        // Forwards unchanged to the version-1 CreateStrokeStyle.
        return CreateStrokeStyle(strokeStyleProperties, dashes, dashesCount, strokeStyle);
    }

    public unsafe HRESULT CreatePathGeometry(
        ID2D1PathGeometry1** pathGeometry)
    {
        try
        {
            // ID2D1PathGeometry1 overload. It creates the same managed path geometry, written out
            // as the newer interface.
            Validate
                .IsNotNull(pathGeometry);

            *pathGeometry = null;

            using IPathGeometry t_pathGeometry = GetObject()
                .CreatePathGeometry();

            t_pathGeometry.GetIUnknown(pathGeometry)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    private unsafe HRESULT CreatePathGeometry1(
        ID2D1PathGeometry1** pathGeometry)
    {
        // Forwards unchanged to the ID2D1PathGeometry1 overload.
        return CreatePathGeometry(pathGeometry);
    }

    public unsafe HRESULT CreateDrawingStateBlock(
        D2D1_DRAWING_STATE_DESCRIPTION1* drawingStateDescription,
        IDWriteRenderingParams* textRenderingParams,
        ID2D1DrawingStateBlock1** drawingStateBlock)
    {
        try
        {
            Validate
                .IsNotNull(drawingStateBlock);

            *drawingStateBlock = null;

            // The version-1 description is bit-cast whole to DrawingStateDescription, with no
            // defaults filled in. A null pointer becomes a null description.
            DrawingStateDescription? t_drawingStateDescription = drawingStateDescription is not null
                ? Unsafe.BitCast<D2D1_DRAWING_STATE_DESCRIPTION1, DrawingStateDescription>(*drawingStateDescription)
                : null;

            using var t_textRenderingParams = ComObjectRef.CreateRef<ITextRenderingParameters>(textRenderingParams);

            using IDrawingStateBlock t_drawingStateBlock = GetObject().CreateDrawingStateBlock(
                t_drawingStateDescription,
                t_textRenderingParams);

            t_drawingStateBlock.GetIUnknown(drawingStateBlock)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    private unsafe HRESULT CreateDrawingStateBlock5(
        D2D1_DRAWING_STATE_DESCRIPTION1* drawingStateDescription,
        IDWriteRenderingParams* textRenderingParams,
        ID2D1DrawingStateBlock1** drawingStateBlock)
    {
        // Forwards unchanged to the version-1 CreateDrawingStateBlock.
        return CreateDrawingStateBlock(drawingStateDescription, textRenderingParams, drawingStateBlock);
    }

    public unsafe HRESULT CreateGdiMetafile(
        IStream* metafileStream,
        ID2D1GdiMetafile** metafile)
    {
        try
        {
            // Both the metafile stream and the out pointer are required.
            Validate
                .Begin()
                .IsNotNull(metafileStream)
                .IsNotNull(metafile)
                .Check();

            *metafile = null;

            using ComStream t_metafileStream = new ComStream(metafileStream);
            using IGdiMetafile t_metafile = GetObject().CreateGdiMetafile(
                t_metafileStream);

            t_metafile.GetIUnknown(metafile)
                .ThrowOnError();

            return S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    private static string DecodeRegistrationXml(ReadOnlySpan<byte> xmlBytes)
    {
        // Detect the XML text encoding from its byte order mark.
        if (xmlBytes.Length >= 2 && xmlBytes[0] == 0xFF && xmlBytes[1] == 0xFE)
        {
            return Encoding.Unicode.GetString(xmlBytes.Slice(2));
        }
        else if (xmlBytes.Length >= 2 && xmlBytes[0] == 0xFE && xmlBytes[1] == 0xFF)
        {
            return Encoding.BigEndianUnicode.GetString(xmlBytes.Slice(2));
        }
        else if (xmlBytes.Length >= 3 && xmlBytes[0] == 0xEF && xmlBytes[1] == 0xBB && xmlBytes[2] == 0xBF)
        {
            return Encoding.UTF8.GetString(xmlBytes.Slice(3));
        }
        else if (xmlBytes.Length >= 2 && xmlBytes[0] == (byte)'<' && xmlBytes[1] == 0x00)
        {
            return Encoding.Unicode.GetString(xmlBytes);
        }
        else
        {
            return Encoding.UTF8.GetString(xmlBytes);
        }
    }

    public unsafe HRESULT GetRegisteredEffects(
        Guid* effects,
        uint effectsCount,
        uint* effectsReturned,
        uint* effectsRegistered)
    {
        try
        {
            // Both counters are zeroed first, so they read 0 on every error return below.
            if (effectsReturned is not null)
            {
                *effectsReturned = 0;
            }

            if (effectsRegistered is not null)
            {
                *effectsRegistered = 0;
            }

            // If effects is null, effectsCount must be zero, which makes the call a size query. If
            // effects is non-null, effectsReturned is required. Any other combination returns
            // E_INVALIDARG.
            if (effects is null
                ? effectsCount != 0
                : effectsReturned is null)
            {
                return E_INVALIDARG;
            }

            var t_effects = GetObject().GetRegisteredEffects();

            // The total registered count is reported even when the buffer turns out to be too
            // small, so a caller can size a retry.
            if (effectsRegistered is not null)
            {
                *effectsRegistered = (uint)t_effects.Count;
            }

            // Size query: only the registered count was wanted, so nothing is copied.
            if (effects is null)
            {
                return S_OK;
            }

            // Copies at most the buffer capacity. For example, with 10 registered and capacity 4,
            // four GUIDs are copied. With capacity 16, all 10 are copied.
            int t_effectsReturned = (int)uint.Min((uint)t_effects.Count, effectsCount);

            for (int i = 0; i < t_effectsReturned; ++i)
            {
                var t_dst = effects + i;
                var t_src = t_effects[i];

                *t_dst = t_src;
            }

            *effectsReturned = (uint)t_effectsReturned;

            // When fewer GUIDs were copied than are registered (4 of 10 in the example), the call
            // returns ERROR_INSUFFICIENT_BUFFER as an HRESULT. Otherwise it returns S_OK.
            return t_effectsReturned < t_effects.Count
                ? HRESULT_FROM_WIN32(TerraFX.Interop.Windows.ERROR.ERROR_INSUFFICIENT_BUFFER)
                : S_OK;
        }
        catch (Exception ex)
        {
            ex.SetException();
            return ex.HResult;
        }
    }

    public unsafe HRESULT CreateDevice(
        IDXGIDevice* dxgiDevice,
        ID2D1Device1** d2dDevice1)
    {
        // Each public version-specific CreateDevice names its device interface explicitly as
        // TDevice.
        return CreateDeviceImpl<ID2D1Device1>(dxgiDevice, d2dDevice1);
    }

    public unsafe HRESULT CreateDevice(
        IDXGIDevice* dxgiDevice,
        ID2D1Device2** d2dDevice2)
    {
        return CreateDeviceImpl<ID2D1Device2>(dxgiDevice, d2dDevice2);
    }

    public unsafe HRESULT CreateDevice(
        IDXGIDevice* dxgiDevice,
        ID2D1Device3** d2dDevice3)
    {
        return CreateDeviceImpl<ID2D1Device3>(dxgiDevice, d2dDevice3);
    }

    public unsafe HRESULT CreateDevice(
        IDXGIDevice* dxgiDevice,
        ID2D1Device4** d2dDevice4)
    {
        return CreateDeviceImpl<ID2D1Device4>(dxgiDevice, d2dDevice4);
    }

    public unsafe HRESULT CreateDevice(
        IDXGIDevice* dxgiDevice,
        ID2D1Device5** d2dDevice5)
    {
        return CreateDeviceImpl<ID2D1Device5>(dxgiDevice, d2dDevice5);
    }

    public unsafe HRESULT CreateDevice(
        IDXGIDevice* dxgiDevice,
        ID2D1Device6** d2dDevice6)
    {
        return CreateDeviceImpl<ID2D1Device6>(dxgiDevice, d2dDevice6);
    }

    private unsafe HRESULT CreateDevice1(
        IDXGIDevice* dxgiDevice,
        ID2D1Device1** d2dDevice1)
    {
        // The numbered private forwarders let the compiler infer TDevice from the out pointer type
        // and reach the same implementation.
        return CreateDeviceImpl(dxgiDevice, d2dDevice1);
    }

    private unsafe HRESULT CreateDevice2(
        IDXGIDevice* dxgiDevice,
        ID2D1Device2** d2dDevice2)
    {
        return CreateDeviceImpl(dxgiDevice, d2dDevice2);
    }

    private unsafe HRESULT CreateDevice3(
        IDXGIDevice* dxgiDevice,
        ID2D1Device3** d2dDevice3)
    {
        return CreateDeviceImpl(dxgiDevice, d2dDevice3);
    }

    private unsafe HRESULT CreateDevice4(
        IDXGIDevice* dxgiDevice,
        ID2D1Device4** d2dDevice4)
    {
        return CreateDeviceImpl(dxgiDevice, d2dDevice4);
    }

    private unsafe HRESULT CreateDevice5(
        IDXGIDevice* dxgiDevice,
        ID2D1Device5** d2dDevice5)
    {
        return CreateDeviceImpl(dxgiDevice, d2dDevice5);
    }

    private unsafe HRESULT CreateDevice6(
        IDXGIDevice* dxgiDevice,
        ID2D1Device6** d2dDevice6)
    {
        return CreateDeviceImpl(dxgiDevice, d2dDevice6);
    }

    /// <summary>
    /// As a module initializer, Register runs when the module loads, before any of its other code.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        // ID2D1Factory7 is the primary IID, and the older factory IIDs are passed alongside it,
        // listed from newest to oldest.
        var iid = __uuidof<ID2D1Factory7>();
        ReadOnlySpan<Guid> iids =
        [
            __uuidof<ID2D1Factory6>(),
            __uuidof<ID2D1Factory5>(),
            __uuidof<ID2D1Factory4>(),
            __uuidof<ID2D1Factory3>(),
            __uuidof<ID2D1Factory2>(),
            __uuidof<ID2D1Factory1>(),
            __uuidof<ID2D1Factory>(),
        ];

        // Registers CD2D1FactoryCcw as the COM callable wrapper factory for IDirect2DFactory under
        // these IIDs.
        ComObject.RegisterCcwFactory<CD2D1FactoryCcw, IDirect2DFactory>(iid, iids);
    }
}
