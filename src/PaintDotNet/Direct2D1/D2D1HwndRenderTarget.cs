/*
 * Wraps a native Direct2D window render target so it can be used both as a D2D1DeviceContext6 and
 * as an IHwndDeviceContext. The constructor gets the device-context interface from the same native
 * object to set up the base class. It also keeps its own counted reference to the window render
 * target in a field, which Dispose releases before the base class cleans up. The window-specific
 * members call through that field inside a SelfHandle scope. Each IDeviceContext and
 * IDeviceEffectFactory member is implemented explicitly and forwards to the inherited member of
 * the same name. The static factories follow the same pattern as the other wrappers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.Effects;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using D2D1_WINDOW_STATE = TerraFX.Interop.DirectX.D2D1_WINDOW_STATE;
using ID2D1Bitmap1 = TerraFX.Interop.DirectX.ID2D1Bitmap1;
using ID2D1BitmapBrush = TerraFX.Interop.DirectX.ID2D1BitmapBrush;
using ID2D1BitmapBrush1 = TerraFX.Interop.DirectX.ID2D1BitmapBrush1;
using ID2D1BitmapRenderTarget = TerraFX.Interop.DirectX.ID2D1BitmapRenderTarget;
using ID2D1Brush = TerraFX.Interop.DirectX.ID2D1Brush;
using ID2D1ColorContext = TerraFX.Interop.DirectX.ID2D1ColorContext;
using ID2D1DeviceContext5 = TerraFX.Interop.DirectX.ID2D1DeviceContext5;
using ID2D1DeviceContext6 = TerraFX.Interop.DirectX.ID2D1DeviceContext6;
using ID2D1Effect = TerraFX.Interop.DirectX.ID2D1Effect;
using ID2D1GdiInteropRenderTarget = TerraFX.Interop.DirectX.ID2D1GdiInteropRenderTarget;
using ID2D1GradientStopCollection = TerraFX.Interop.DirectX.ID2D1GradientStopCollection;
using ID2D1GradientStopCollection1 = TerraFX.Interop.DirectX.ID2D1GradientStopCollection1;
using ID2D1HwndRenderTarget = TerraFX.Interop.DirectX.ID2D1HwndRenderTarget;
using ID2D1ImageBrush = TerraFX.Interop.DirectX.ID2D1ImageBrush;
using ID2D1InkStyle = TerraFX.Interop.DirectX.ID2D1InkStyle;
using ID2D1LinearGradientBrush = TerraFX.Interop.DirectX.ID2D1LinearGradientBrush;
using ID2D1LookupTable3D = TerraFX.Interop.DirectX.ID2D1LookupTable3D;
using ID2D1OpacityMaskBrush = TerraFX.Interop.DirectX.ID2D1OpacityMaskBrush;
using ID2D1RadialGradientBrush = TerraFX.Interop.DirectX.ID2D1RadialGradientBrush;
using ID2D1RenderTarget = TerraFX.Interop.DirectX.ID2D1RenderTarget;
using ID2D1Resource = TerraFX.Interop.DirectX.ID2D1Resource;
using ID2D1SolidColorBrush = TerraFX.Interop.DirectX.ID2D1SolidColorBrush;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl(typeof(ID2D1HwndRenderTarget), GenerateNativeObjectProperty = false)]
internal unsafe class D2D1HwndRenderTarget
    : D2D1DeviceContext6,
    IHwndDeviceContext
{
    /// <summary>
    /// A counted reference owned by this wrapper, separate from the pointer the base class holds;
    /// it is set in the constructor and released in Dispose.
    /// </summary>
    private ID2D1HwndRenderTarget* pD2D1HwndRenderTarget;

    /// <summary>
    /// The device-context pointer is computed from pObject in the constructor chain, because a base
    /// or this call can only take expressions, not statements.
    /// </summary>
    public D2D1HwndRenderTarget(ID2D1HwndRenderTarget* pObject)
        : this(ComObject.GetInterfacePointer<ID2D1DeviceContext6>(pObject), pObject)
    {
    }

    private D2D1HwndRenderTarget(ID2D1DeviceContext6* pBaseObject, ID2D1HwndRenderTarget* pObject)
        : base(pBaseObject)
    {
        // Drops the extra reference that came with the device-context pointer, but only after the
        // base constructor has received it, so the native object is never left unreferenced in
        // between.
        pBaseObject->Release();

        // AddRef before storing, so this field owns a reference independent of the caller's;
        // TryCreate's ComPtr releases its own reference afterwards.
        pObject->AddRef();
        this.pD2D1HwndRenderTarget = pObject;

        // GC.KeepAlive keeps the instance reachable until the AddRef and the field store have both
        // completed.
        GC.KeepAlive(this);
    }

    protected override void Dispose(bool disposing)
    {
        // Released on both the disposing and non-disposing paths because the field is unmanaged.
        // It comes before base.Dispose, so the window interface is let go before the base's
        // reference.
        ComObject.SafeRelease(ref pD2D1HwndRenderTarget);

        base.Dispose(disposing);
    }

    public nint Hwnd
    {
        get
        {
            using var _ = this.AcquireSelfHandle();
            // The native HWND is returned as a plain nint handle value.
            return (nint)_.pD2D1HwndRenderTarget->GetHwnd();
        }
    }

    public WindowState CheckWindowState()
    {
        using var _ = this.AcquireSelfHandle();
        // The cast relies on WindowState having the same numeric values as D2D1_WINDOW_STATE.
        return (WindowState)_.pD2D1HwndRenderTarget->CheckWindowState();
    }

    public void Resize(SizeInt32 pixelSize)
    {
        using var _ = this.AcquireSelfHandle();
        // SizeInt32 is reinterpreted in place as D2D_SIZE_U, so it must have the same two 32-bit
        // field layout; a negative width or height is read as a large unsigned value. A failing
        // HRESULT becomes an exception through ThrowOnError.
        _.pD2D1HwndRenderTarget->Resize((TerraFX.Interop.DirectX.D2D_SIZE_U*)&pixelSize).ThrowOnError();
    }

    /// <summary>
    /// Returns a handle exposing pD2D1HwndRenderTarget; callers use it in a using so the wrapper
    /// stays alive during the native call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static D2D1HwndRenderTarget Create(ID2D1HwndRenderTarget* pObject)
    {
        return new(pObject);
    }

    /// <summary>
    /// Returns null when the object is not a window render target. The ComPtr's reference from
    /// QueryInterface is released on exit, after Create has taken its own reference through the
    /// constructor's AddRef.
    /// </summary>
    internal static D2D1HwndRenderTarget? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1HwndRenderTarget> pObject = default;
        if (pUnknown->QueryInterface(__uuidof<ID2D1HwndRenderTarget>(), (void**)pObject.GetAddressOf()).FAILED)
        {
            return null;
        }

        return Create(pObject);
    }

    /// <summary>
    /// Proxy counterpart of Create; innerRef and the options are passed through unchanged.
    /// </summary>
    internal static ComponentModel.IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        ID2D1HwndRenderTarget* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new D2D1HwndRenderTargetProxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// Same query-then-wrap steps as TryCreate, but the result is a proxy.
    /// </summary>
    internal static ComponentModel.IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1HwndRenderTarget> pObject = default;
        if (pUnknown->QueryInterface(__uuidof<ID2D1HwndRenderTarget>(), (void**)pObject.GetAddressOf()).FAILED)
        {
            return null;
        }

        return CreateProxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// this.IsSupported resolves to the class's accessible member, not back into this method,
    /// because an explicit implementation can be called only through the interface.
    /// </summary>
    bool IDeviceContext.IsSupported(in DeviceContextProperties deviceContextProperties)
    {
        return this.IsSupported(in deviceContextProperties);
    }

    /// <summary>
    /// in arguments are forwarded by readonly reference, so structs such as LayerParameters are not
    /// copied on the way through.
    /// </summary>
    void IDeviceContext.PushLayer(in LayerParameters layerParameters, IDeviceLayer? layer)
    {
        this.PushLayer(in layerParameters, layer);
    }

    /// <summary>
    /// The source pointer and stride go through unchanged; this wrapper does no checks of its own
    /// on them.
    /// </summary>
    IDeviceBitmap IDeviceContext.CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
    {
        return this.CreateBitmap(size, pSrcData, stride, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties)
    {
        return this.CreateBitmap(bitmapSource, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateBitmapFromDxgiSurface(IDxgiSurface surface, in BitmapProperties? bitmapProperties)
    {
        return this.CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
    }

    IBitmapBrush IDeviceContext.CreateBitmapBrush(IDeviceBitmap bitmap, in BitmapBrushProperties? bitmapBrushProperties, in BrushProperties? brushProperties)
    {
        return this.CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
    }

    IImageBrush IDeviceContext.CreateImageBrush(IDeviceImage image, in ImageBrushProperties imageBrushProperties, in BrushProperties? brushProperties)
    {
        return this.CreateImageBrush(image, in imageBrushProperties, in brushProperties);
    }

    IDeviceInkStyle IDeviceContext.CreateInkStyle(in InkStyleProperties? inkStyleProperties)
    {
        return this.CreateInkStyle(in inkStyleProperties);
    }

    ILinearGradientBrush IDeviceContext.CreateLinearGradientBrush(in LinearGradientBrushProperties linearGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
    {
        return this.CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);
    }

    IRadialGradientBrush IDeviceContext.CreateRadialGradientBrush(in RadialGradientBrushProperties radialGradientBrushProperties, in BrushProperties? brushProperties, IGradientStopCollection gradientStopCollection)
    {
        return this.CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);
    }

    /// <summary>
    /// The two CreateSharedBitmap overloads differ only in the source type, an IBitmapLock or an
    /// existing IDeviceBitmap, and overload resolution picks the matching inherited method.
    /// </summary>
    IDeviceBitmap IDeviceContext.CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties)
    {
        return this.CreateSharedBitmap(bitmapLock, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties)
    {
        return this.CreateSharedBitmap(bitmap, in bitmapProperties);
    }

    ISolidColorBrush IDeviceContext.CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties)
    {
        return this.CreateSolidColorBrush(color, in brushProperties);
    }

    /// <summary>
    /// The call has no this. prefix but binds to the same class member; the out glyphTransform it
    /// fills is handed straight back.
    /// </summary>
    IDeviceImage? IDeviceContext.GetColorBitmapGlyphImage(GlyphImageFormats glyphImageFormat, Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, Vector2Float dpi, out Matrix3x2Float glyphTransform)
    {
        return GetColorBitmapGlyphImage(glyphImageFormat, glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, dpi, out glyphTransform);
    }

    ICommandList? IDeviceContext.GetSvgGlyphImage(Point2Float glyphOrigin, IFontFace fontFace, float fontEmSize, ushort glyphIndex, bool isSideways, in Matrix3x2Float? worldTransform, IDeviceBrush? defaultFillBrush, ISvgGlyphStyle? svgGlyphStyle, int colorPaletteIndex, out Matrix3x2Float glyphTransform)
    {
        return GetSvgGlyphImage(glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, out glyphTransform);
    }

    /// <summary>
    /// A null clearColor is passed on as null; its meaning is decided by the inherited Clear.
    /// </summary>
    void IDeviceContext.Clear(in ColorRgba128Float? clearColor)
    {
        this.Clear(in clearColor);
    }

    void IDeviceContext.BlendImage(IDeviceImage image, BlendMode blendMode, Point2Float? targetOffset, in RectFloat? imageRect, InterpolationMode interpolationMode)
    {
        this.BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
    }

    /// <summary>
    /// The optional rectangles and the perspective transform stay nullable through the call.
    /// </summary>
    void IDeviceContext.DrawBitmap(IDeviceBitmap bitmap, in RectFloat? dstRect, float opacity, InterpolationMode interpolationMode, in RectFloat? srcRect, in Matrix4x4Float? perspectiveTransform)
    {
        this.DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);
    }

    void IDeviceContext.DrawColorBitmapGlyphRun(GlyphImageFormats glyphImageFormats, Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode, ColorBitmapGlyphSnapOption bitmapSnapOption)
    {
        this.DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);
    }

    void IDeviceContext.DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle)
    {
        this.DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
    }

    void IDeviceContext.DrawGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, in GlyphRunDescription glyphRunDescription, IDeviceBrush foregroundBrush, TextMeasuringMode measuringMode)
    {
        this.DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
    }

    void IDeviceContext.DrawImage(IDeviceImage image, Point2Float? targetOffset, in RectFloat? imageRect, InterpolationMode interpolationMode, CompositeMode compositeMode)
    {
        this.DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
    }

    void IDeviceContext.DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth, IStrokeStyle? strokeStyle)
    {
        this.DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
    }

    void IDeviceContext.DrawSvgGlyphRun(Point2Float baselineOrigin, in GlyphRun glyphRun, IDeviceBrush? defaultFillBrush, ISvgGlyphStyle? svgGlyphStyle, int colorPaletteIndex, TextMeasuringMode measuringMode)
    {
        this.DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);
    }

    void IDeviceContext.FillOpacityMask(IDeviceBitmap opacityMask, IDeviceBrush brush, in RectFloat? dstRect, in RectFloat? srcRect)
    {
        this.FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
    }

    void IDeviceContext.FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
    {
        this.FillRoundedRectangle(in roundedRect, brush);
    }

    RectFloat IDeviceContext.GetGlyphRunWorldBounds(Point2Float baselineOrigin, in GlyphRun glyphRun, TextMeasuringMode measuringMode)
    {
        return this.GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
    }

    /// <summary>
    /// inputDescriptions is a ReadOnlySpan and is passed on without copying.
    /// </summary>
    IReadOnlyList<RectFloat> IDeviceContext.GetEffectRequiredInputRectangles(IDeviceEffect renderEffect, in RectFloat? renderImageRectangle, ReadOnlySpan<EffectInputDescription> inputDescriptions)
    {
        return this.GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
    }

    /// <summary>
    /// This member belongs to IDeviceEffectFactory rather than IDeviceContext, but it forwards the
    /// same way.
    /// </summary>
    IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID)
    {
        return this.CreateEffect(in effectID);
    }

    /// <summary>
    /// Unlike the base-pointer handles, this one returns the field held by this class rather than
    /// the pointer stored in the base.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1HwndRenderTarget self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1HwndRenderTarget self)
        {
            // Disposal is checked first, so the field is not read after Dispose has released it.
            self.VerifyNotDisposed();
            this.self = self;
        }

        public ID2D1HwndRenderTarget* pD2D1HwndRenderTarget
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.self.pD2D1HwndRenderTarget;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the using scope ends, so its pointer is not
            // released during the native call.
            GC.KeepAlive(this.self);
        }
    }
}
