/*
 * Wraps a native ID2D1Factory7 and turns its creation calls into managed wrapper objects. Nearly
 * every method follows one pattern. It acquires a SelfHandle so the wrapper stays alive and
 * undisposed during the call, and turns managed arguments into native pointers through
 * ComObject.GetIUnknown or by pinning and reinterpreting structs. It then calls the native method,
 * throws on a failed HRESULT and wraps the result with ComObjectRef.CreateRef. The local ComPtr
 * releases the reference the native call put in it when the method returns. The class also exposes
 * the factory's ID2D1Multithread lock and lists, registers and unregisters effects.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using ObjectDisposedException = System.ObjectDisposedException;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1Factory7>]
internal unsafe partial class D2D1Factory7
    : ComObjectRef,
      IDirect2DFactory,
      IDirect2DMultithread
{
    /// <summary>
    /// The factory's ID2D1Multithread interface, backing IsMultithreadProtected, Enter and Leave;
    /// those dereference it without a null check, so it must be set before any of them run.
    /// </summary>
    private ID2D1Multithread* pD2D1Multithread;

    /// <summary>
    /// The multithread pointer is released before the base class disposes the factory reference.
    /// GC.KeepAlive keeps this object reachable until that release has finished.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        ComObject.SafeRelease(ref this.pD2D1Multithread);
        GC.KeepAlive(this);

        base.Dispose(disposing);
    }

    public bool IsMultithreadProtected
    {
        get
        {
            // The handle checks for disposal before the field is dereferenced, so a disposed
            // factory fails here rather than touching a released pointer.
            using var self = AcquireSelfHandle();
            return this.pD2D1Multithread->GetMultithreadProtected();
        }
    }

    /// <summary>
    /// Takes Direct2D's factory-wide lock; every Enter must be balanced by a Leave, or other
    /// threads using this factory will block.
    /// </summary>
    public void Enter()
    {
        using var self = AcquireSelfHandle();
        this.pD2D1Multithread->Enter();
    }

    public void Leave()
    {
        using var self = AcquireSelfHandle();
        this.pD2D1Multithread->Leave();
    }

    /// <summary>
    /// The managed bitmap is unwrapped to its IWICBitmap, and a WIC bitmap render target is created
    /// over it. That target is then wrapped as an IDeviceContext.
    /// </summary>
    public IDeviceContext CreateBitmapDeviceContext(
        IBitmap target,
        in DeviceContextProperties deviceContextProperties)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IWICBitmap> spD2DBitmap = default;
        var hResult = ComObject.GetIUnknown(target, spD2DBitmap.GetAddressOf());
        hResult.ThrowOnError();

        using ComPtr<ID2D1RenderTarget> spRenderTarget = default;

        // The properties struct is pinned and reinterpreted as D2D1_RENDER_TARGET_PROPERTIES, so
        // its layout must match that native struct field for field.
        fixed (DeviceContextProperties* pRenderTargetProperties = &deviceContextProperties)
        {
            // Here the tunnel, not the HRESULT, performs the error check after the native call, as
            // it also does in CreateGdiMetafile.
            using var tunnel = new ExceptionTunnel();
            // The trace event covers only the native call, so its duration measures Direct2D's
            // work and not the argument conversion.
            using (var _ = Systrace.BeginEvent($"ID2D1Factory::CreateWicBitmapRenderTarget"))
            {
                hResult = self.pD2D1Factory7->CreateWicBitmapRenderTarget(spD2DBitmap, (D2D1_RENDER_TARGET_PROPERTIES*)pRenderTargetProperties, spRenderTarget.GetAddressOf());
            }
            tunnel.ThrowOnError(hResult);
        }

        return ComObjectRef.CreateRef<IDeviceContext>(spRenderTarget).NotNull("ComObjectRef.CreateRef<IDeviceContext>(spRenderTarget)");
    }

    public IDCDeviceContext CreateDCDeviceContext(
        in DeviceContextProperties deviceContextProperties)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1DCRenderTarget> spDCRenderTarget = default;

        fixed (DeviceContextProperties* pRenderTargetProperties = &deviceContextProperties)
        {
            var hResult = default(HRESULT);
            using (var _ = Systrace.BeginEvent($"ID2D1Factory::CreateDCRenderTarget"))
            {
                hResult = self.pD2D1Factory7->CreateDCRenderTarget((D2D1_RENDER_TARGET_PROPERTIES*)pRenderTargetProperties, spDCRenderTarget.GetAddressOf());
            }
            hResult.ThrowOnError();
        }

        return ComObjectRef.CreateRef<IDCDeviceContext>(spDCRenderTarget).NotNull("ComObjectRef.CreateRef<IDCDeviceContext>(spDCRenderTarget)");
    }

    /// <summary>
    /// ellipse is a by-value parameter, which makes it a fixed variable; its address can be taken
    /// without a fixed statement and reinterpreted as D2D1_ELLIPSE.
    /// </summary>
    public IEllipseGeometry CreateEllipseGeometry(Ellipse ellipse)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1EllipseGeometry> spEllipseGeometry = default;

        var hResult = self.pD2D1Factory7->CreateEllipseGeometry((D2D1_ELLIPSE*)&ellipse, spEllipseGeometry.GetAddressOf());
        hResult.ThrowOnError();

        return ComObjectRef.CreateRef<IEllipseGeometry>(spEllipseGeometry).NotNull("ComObjectRef.CreateRef<IEllipseGeometry>(spEllipseGeometry)");
    }

    public IGeometryGroup CreateGeometryGroup(
        FillMode fillMode,
        ReadOnlySpan<IGeometry> geometries)
    {
        using var self = AcquireSelfHandle();

        var hResult = default(HRESULT);

        // The array always gets at least one slot, so GetAddressOfElement(0) below is valid even
        // for an empty span, while the native call still receives the real count. Example: 3
        // geometries give 3 slots and count 3; 0 geometries give 1 slot and count 0.
        var count = Math.Max(1, geometries.Length);

        using ComPtrArray<ID2D1Geometry> geometryPtrs = new(count);

        for (var i = 0; i < geometries.Length; i++)
        {
            // Each managed geometry is unwrapped into slot i. The first failure throws before the
            // native group is created.
            hResult = ComObject.GetIUnknown(geometries[i], geometryPtrs.GetAddressOfElement(i));
            hResult.ThrowOnError();
        }

        using ComPtr<ID2D1GeometryGroup> spGeometryGroup = default;
        hResult = self.pD2D1Factory7->CreateGeometryGroup(
            (D2D1_FILL_MODE)fillMode,
            (ID2D1Geometry**)geometryPtrs.GetAddressOfElement(0),
            (uint)geometries.Length,
            spGeometryGroup.GetAddressOf());
        hResult.ThrowOnError();

        return ComObjectRef.CreateRef<IGeometryGroup>(spGeometryGroup).NotNull("ComObjectRef.CreateRef<IGeometryGroup>(spGeometryGroup)");
    }

    public IGdiMetafile CreateGdiMetafile(Stream metafileStream)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IStream> spD2DMetafileStream = default;
        // The managed Stream is exposed as a COM IStream through GetIUnknown, so that Direct2D can
        // read the metafile from it.
        var hResult = ComObject.GetIUnknown(metafileStream, spD2DMetafileStream.GetAddressOf());
        hResult.ThrowOnError();

        using (ComPtr<ID2D1GdiMetafile> spMetafile = default)
        {
            using var tunnel = new ExceptionTunnel();
            hResult = self.pD2D1Factory7->CreateGdiMetafile(spD2DMetafileStream, spMetafile.GetAddressOf());
            tunnel.ThrowOnError(hResult);

            return ComObjectRef.CreateRef<IGdiMetafile>(spMetafile).NotNull("ComObjectRef.CreateRef<IGdiMetafile>(spMetafile)");
        }
    }

    public IHwndDeviceContext CreateHwndDeviceContext(
        in DeviceContextProperties deviceContextProperties,
        in HwndDeviceContextProperties hwndDeviceContextProperties)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1HwndRenderTarget> spHwndRenderTarget = default;

        // Both property structs are pinned together and reinterpreted as their Direct2D
        // counterparts, so each layout must match its native struct.
        fixed (DeviceContextProperties* pRenderTargetProperties = &deviceContextProperties)
        fixed (HwndDeviceContextProperties* pHwndRenderTargetProperties = &hwndDeviceContextProperties)
        {
            var hResult = default(HRESULT);
            using (var _ = Systrace.BeginEvent($"ID2D1Factory::CreateHwndRenderTarget"))
            {
                hResult = self.pD2D1Factory7->CreateHwndRenderTarget((D2D1_RENDER_TARGET_PROPERTIES*)pRenderTargetProperties, (D2D1_HWND_RENDER_TARGET_PROPERTIES*)pHwndRenderTargetProperties, spHwndRenderTarget.GetAddressOf());
            }
            hResult.ThrowOnError();
        }

        return ComObjectRef.CreateRef<IHwndDeviceContext>(spHwndRenderTarget).NotNull("ComObjectRef.CreateRef<IHwndDeviceContext>(spHwndRenderTarget)");
    }

    public IPathGeometry CreatePathGeometry()
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1PathGeometry1> spPathGeometry1 = default;

        // The ID2D1PathGeometry1 out-pointer selects the factory overload that creates the newer
        // path geometry type; it is still exposed as IPathGeometry.
        var hResult = self.pD2D1Factory7->CreatePathGeometry(spPathGeometry1.GetAddressOf());
        hResult.ThrowOnError();

        return ComObjectRef.CreateRef<IPathGeometry>(spPathGeometry1).NotNull("ComObjectRef.CreateRef<IPathGeometry>(spPathGeometry1)");
    }

    public IRectangleGeometry CreateRectangleGeometry(RectFloat rectangle)
    {
        using var self = AcquireSelfHandle();

        // A local native-typed copy is needed because Direct2D takes a pointer to a D2D_RECT_F
        // rather than the managed rectangle.
        D2D_RECT_F d2dRectangle = (D2D_RECT_F)CastOperators.__cast(in rectangle);

        using ComPtr<ID2D1RectangleGeometry> spRectangleGeometry = default;

        var hResult = self.pD2D1Factory7->CreateRectangleGeometry(&d2dRectangle, spRectangleGeometry.GetAddressOf());
        hResult.ThrowOnError();

        return ComObjectRef.CreateRef<IRectangleGeometry>(spRectangleGeometry).NotNull("ComObjectRef.CreateRef<IRectangleGeometry>(spRectangleGeometry)");
    }

    public IRoundedRectangleGeometry CreateRoundedRectangleGeometry(in RoundedRect roundedRectangle)
    {
        using var self = AcquireSelfHandle();

        // As with the plain rectangle, a converted local copy supplies the address that Direct2D
        // reads the rounded rectangle from.
        D2D1_ROUNDED_RECT d2dRoundedRectangle = (D2D1_ROUNDED_RECT)CastOperators.__cast(in roundedRectangle);

        using ComPtr<ID2D1RoundedRectangleGeometry> spRoundedRectangleGeometry = default;

        var hResult = self.pD2D1Factory7->CreateRoundedRectangleGeometry(&d2dRoundedRectangle, spRoundedRectangleGeometry.GetAddressOf());
        hResult.ThrowOnError();

        return ComObjectRef.CreateRef<IRoundedRectangleGeometry>(spRoundedRectangleGeometry).NotNull("ComObjectRef.CreateRef<IRoundedRectangleGeometry>(spRoundedRectangleGeometry)");
    }

    public ITransformedGeometry CreateTransformedGeometry(
        IGeometry source,
        in Matrix3x2Float transform)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1Geometry> spD2DSource = default;
        var hResult = ComObject.GetIUnknown(source, spD2DSource.GetAddressOf());
        hResult.ThrowOnError();

        using ComPtr<ID2D1TransformedGeometry> spTransformedGeometry = default;

        // The matrix is pinned and read as D2D_MATRIX_3X2_F, which relies on Matrix3x2Float having
        // the same six-float layout.
        fixed (Matrix3x2Float* pTransform = &transform)
        {
            hResult = self.pD2D1Factory7->CreateTransformedGeometry(spD2DSource, (D2D_MATRIX_3X2_F*)pTransform, spTransformedGeometry.GetAddressOf());
            hResult.ThrowOnError();
        }

        return ComObjectRef.CreateRef<ITransformedGeometry>(spTransformedGeometry).NotNull("ComObjectRef.CreateRef<ITransformedGeometry>(spTransformedGeometry)");
    }

    public IDevice CreateDevice(IDxgiDevice dxgiDevice)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDXGIDevice> spDXGIDevice = default;
        var hResult = ComObject.GetIUnknown(dxgiDevice, spDXGIDevice.GetAddressOf());
        hResult.ThrowOnError();

        // The ID2D1Device6 out-pointer selects the overload that creates that device version from
        // the unwrapped DXGI device; the result is wrapped as IDevice.
        using (ComPtr<ID2D1Device6> spDevice6 = default)
        {
            using (var _ = Systrace.BeginEvent($"ID2D1Factory1::CreateDevice"))
            {
                hResult = self.pD2D1Factory7->CreateDevice(spDXGIDevice, spDevice6.GetAddressOf());
            }
            hResult.ThrowOnError();

            return ComObjectRef.CreateRef<IDevice>(spDevice6).NotNull("ComObjectRef.CreateRef<IDevice>(spDevice6)");
        }
    }

    public IDrawingStateBlock CreateDrawingStateBlock(
        in DrawingStateDescription? drawingStateDescription = null,
        ITextRenderingParameters? textRenderingParameters = null)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteRenderingParams3> spTextRenderingParams = default;
        // GetIUnknown is called even when textRenderingParameters is null, and its HRESULT is
        // checked before the pointer is used.
        var hResult = ComObject.GetIUnknown(textRenderingParameters, spTextRenderingParams.GetAddressOf());
        hResult.ThrowOnError();

        using ComPtr<ID2D1DrawingStateBlock1> spDrawingStateBlock1 = default;

        // DangerousGetValueOrNullReference yields a null reference when the nullable has no value,
        // so the pinned pointer is null and Direct2D gets no description. Otherwise the pointer
        // addresses the value inside the caller's nullable.
        fixed (DrawingStateDescription* pDrawingStateDescription = &Unsafe.AsRef(in drawingStateDescription).DangerousGetValueOrNullReference())
        {
            hResult = self.pD2D1Factory7->CreateDrawingStateBlock(
                (D2D1_DRAWING_STATE_DESCRIPTION1*)pDrawingStateDescription,
                (IDWriteRenderingParams*)spTextRenderingParams.Get(),
                spDrawingStateBlock1.GetAddressOf());
            hResult.ThrowOnError();
        }

        return ComObjectRef.CreateRef<IDrawingStateBlock>(spDrawingStateBlock1).NotNull("ComObjectRef.CreateRef<IDrawingStateBlock>(spDrawingStateBlock1)");
    }

    public IStrokeStyle CreateStrokeStyle(
        in StrokeStyleProperties strokeStyleProperties,
        ReadOnlySpan<float> dashes)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1StrokeStyle1> spStrokeStyle1 = default;

        fixed (StrokeStyleProperties* pStrokeStyleProperties = &strokeStyleProperties)
        fixed (float* pDashes = &dashes.GetPinnableReference())
        {
            var hResult = self.pD2D1Factory7->CreateStrokeStyle(
                (D2D1_STROKE_STYLE_PROPERTIES1*)pStrokeStyleProperties,
                pDashes,
                (uint)dashes.Length,
                spStrokeStyle1.GetAddressOf());
            hResult.ThrowOnError();
        }

        return ComObjectRef.CreateRef<IStrokeStyle>(spStrokeStyle1).NotNull("ComObjectRef.CreateRef<IStrokeStyle>(spStrokeStyle1)");
    }

    public IReadOnlyList<DeviceEffectID> GetRegisteredEffects()
    {
        using var self = AcquireSelfHandle();

        uint effectsReturned = 0;
        var sw = default(SpinWait);

        DeviceEffectID[] effectIDBuffer;
        while (true)
        {
            // The buffer is sized from the previous pass's returned count, starting empty; the
            // native call reports how many effects are registered and how many it copied.
            effectIDBuffer = effectsReturned == 0 ? [] : new DeviceEffectID[(int)effectsReturned];

            uint effectsRegistered = 0;
            fixed (DeviceEffectID* pEffectIDBuffer = effectIDBuffer)
            {
                var hresult = self.pD2D1Factory7->GetRegisteredEffects((Guid*)pEffectIDBuffer, (uint)effectIDBuffer.Length, &effectsRegistered, &effectsReturned);
                hresult.ThrowOnError();
            }

            // The loop ends once both counts agree. Example: a pass reporting 3 registered and 3
            // returned keeps those 3 IDs. If an effect was added in the meantime and 4 are
            // registered against 3 returned, the counts differ and the method queries again.
            if (effectsReturned == effectsRegistered)
            {
                break;
            }
            else
            {
                // Spin while changes are happening
                if (effectIDBuffer.Length > 0)
                {
                    sw.SpinOnce();
                }
            }
        }

        // The array itself serves as the read-only list; when the first pass reports no registered
        // effects, it is the empty array.
        return effectIDBuffer;
    }

    public void RegisterEffect(EffectRegistrationInfo registrationInfo)
    {
        using var self = AcquireSelfHandle();

        var registrationData = EffectRegistrationData.Get(registrationInfo);
        // The raw factory pointer given to the registration data is only valid while the handle's
        // using scope keeps this wrapper alive.
        registrationData.Register(self.pD2D1Factory7);
    }

    public void UnregisterEffect(in DeviceEffectID effectID)
    {
        using var self = AcquireSelfHandle();

        // The caller's effect ID is pinned in place and read as a Guid, so DeviceEffectID must
        // have the layout of a Guid.
        fixed (DeviceEffectID* pEffectID = &effectID)
        {
            var hresult = self.pD2D1Factory7->UnregisterEffect((Guid*)pEffectID);
            hresult.ThrowOnError();
        }
    }

    /// <summary>
    /// The unqualified call resolves to the class's own RegisterEffectFromString member, not back
    /// to this explicit implementation, which cannot be reached by simple name.
    /// </summary>
    void IDirect2DFactory.RegisterEffectFromString(
        in DeviceEffectID effectID,
        string propertyXml,
        ReadOnlySpan<NativeEffectPropertyBinding> bindings,
        nint effectFactory)
    {
        RegisterEffectFromString(in effectID, propertyXml, bindings, effectFactory);
    }
}
