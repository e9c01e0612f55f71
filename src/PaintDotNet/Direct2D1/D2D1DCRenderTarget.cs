/*
 * Wraps a native Direct2D DC render target, which binds drawing to a GDI device context, on top of
 * the device-context wrapper it inherits from. The object is reached through two interface
 * pointers. The base class is built from the ID2D1DeviceContext6 interface, while this class
 * stores the ID2D1DCRenderTarget pointer itself and releases it in Dispose. BindDC is the one
 * operation this class adds, and the long run of explicit interface members forwards
 * IDeviceContext and IDeviceEffectFactory calls to the inherited members of the same name.
 * TryCreate and TryCreateProxy return null when the queried object lacks the DC render target
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl(typeof(TerraFX.Interop.DirectX.ID2D1DCRenderTarget), GenerateNativeObjectProperty = false)]
internal unsafe class D2D1DCRenderTarget
    : D2D1DeviceContext6,
        IDCDeviceContext,
        IDeviceContext,
        IDeviceEffectFactory,
        IDeviceColorContextFactory,
        ILookupTable3DFactory
{
    /// <summary>
    /// Owned reference: AddRef'd in the constructor and released in Dispose; SelfHandle reads it
    /// without adding a reference.
    /// </summary>
    private ID2D1DCRenderTarget* pD2D1DCRenderTarget;

    /// <summary>
    /// Chaining through the private constructor lets the ID2D1DeviceContext6 pointer be obtained
    /// once, passed to the base constructor, and then released in the body.
    /// </summary>
    public D2D1DCRenderTarget(TerraFX.Interop.DirectX.ID2D1DCRenderTarget* pObject)
        : this(ComObject.GetInterfacePointer<ID2D1DeviceContext6>(pObject), pObject)
    {
    }

    private D2D1DCRenderTarget(
        TerraFX.Interop.DirectX.ID2D1DeviceContext6* pBaseObject,
        TerraFX.Interop.DirectX.ID2D1DCRenderTarget* pObject)
        : base(pBaseObject)
    {
        // pBaseObject is released once the base constructor has run with it, while pObject gets an
        // AddRef because this class keeps it in a field until Dispose.
        pBaseObject->Release();
        pObject->AddRef();

        pD2D1DCRenderTarget = pObject;

        // Keeps the wrapper reachable until the end of construction, after the pointer field has
        // been set.
        GC.KeepAlive(this);
    }

    protected override void Dispose(bool disposing)
    {
        // This class's own reference is released first, then base.Dispose runs the inherited
        // cleanup; disposing is not checked, so the release happens on both the dispose and the
        // non-dispose path.
        ComObject.SafeRelease(ref pD2D1DCRenderTarget);
        base.Dispose(disposing);
    }

    public void BindDC(nint hdc, RectInt32 subRect)
    {
        using var selfHandle = AcquireSelfHandle();

        // The RectInt32 is converted to a native RECT on the stack and its address is passed, so
        // BindDC always supplies a subrectangle to the native call.
        RECT rect = (RECT)CastOperators.__cast(in subRect);

        // The nint handle is passed through unchanged as an HDC; a failed HRESULT from the native
        // call becomes an exception.
        HRESULT result = selfHandle.pD2D1DCRenderTarget->BindDC((HDC)hdc, &rect);
        result.ThrowOnError();
    }

    [IsDisposableAndMustBeUsed]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static D2D1DCRenderTarget Create(TerraFX.Interop.DirectX.ID2D1DCRenderTarget* pObject)
    {
        return new D2D1DCRenderTarget(pObject);
    }

    internal static D2D1DCRenderTarget TryCreate(TerraFX.Interop.Windows.IUnknown* pUnknown)
    {
        using ComPtr<ID2D1DCRenderTarget> pDCRenderTarget = default;
        // On a failed query the ComPtr stays empty and null is returned; otherwise Create runs
        // with the raw pointer, and the constructor's AddRef keeps the object alive after the
        // using releases the query's reference.
        HRESULT hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<ID2D1DCRenderTarget>(),
            (void**)pDCRenderTarget.GetAddressOf());
        return hr.SUCCEEDED ? Create(pDCRenderTarget.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.ID2D1DCRenderTarget* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D2D1DCRenderTargetProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy TryCreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.Windows.IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1DCRenderTarget> pDCRenderTarget = default;
        // The proxy path queries the same interface, returns null on failure, and releases the
        // query's reference when the method returns.
        HRESULT hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<ID2D1DCRenderTarget>(),
            (void**)pDCRenderTarget.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pDCRenderTarget.Get(), proxyOptions) : null;
    }

    /// <summary>
    /// The class declares IDeviceContext and the factory interfaces itself, and these explicit
    /// implementations map each interface member onto the inherited public member with the same
    /// signature. Default values written on them are ignored by the compiler, so calls through the
    /// interface use the interface's own defaults.
    /// </summary>
    bool IDeviceContext.IsSupported(in DeviceContextProperties deviceContextProperties)
    {
        return IsSupported(in deviceContextProperties);
    }

    void IDeviceContext.PushLayer(in LayerParameters layerParameters, IDeviceLayer layer = null)
    {
        PushLayer(in layerParameters, layer);
    }

    /// <summary>
    /// The raw source pointer and stride go through unchanged, so whether they are valid is
    /// whatever the inherited CreateBitmap requires.
    /// </summary>
    IDeviceBitmap IDeviceContext.CreateBitmap(SizeInt32 size, void* pSrcData, int stride, in BitmapProperties bitmapProperties)
    {
        return CreateBitmap(size, pSrcData, stride, in bitmapProperties);
    }

    /// <summary>
    /// bitmapProperties is a nullable passed by reference; a null value is forwarded as it is
    /// rather than replaced by a default here.
    /// </summary>
    IDeviceBitmap IDeviceContext.CreateBitmap(IBitmapSource bitmapSource, in BitmapProperties? bitmapProperties = default)
    {
        return CreateBitmap(bitmapSource, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateBitmapFromDxgiSurface(PaintDotNet.Dxgi.IDxgiSurface surface, in BitmapProperties? bitmapProperties)
    {
        return CreateBitmapFromDxgiSurface(surface, in bitmapProperties);
    }

    IBitmapBrush IDeviceContext.CreateBitmapBrush(
        IDeviceBitmap bitmap,
        in BitmapBrushProperties? bitmapBrushProperties = default,
        in BrushProperties? brushProperties = default)
    {
        return CreateBitmapBrush(bitmap, in bitmapBrushProperties, in brushProperties);
    }

    IImageBrush IDeviceContext.CreateImageBrush(
        IDeviceImage image,
        in ImageBrushProperties imageBrushProperties,
        in BrushProperties? brushProperties = default)
    {
        return CreateImageBrush(image, in imageBrushProperties, in brushProperties);
    }

    IDeviceInkStyle IDeviceContext.CreateInkStyle(in InkStyleProperties? inkStyleProperties)
    {
        return CreateInkStyle(in inkStyleProperties);
    }

    ILinearGradientBrush IDeviceContext.CreateLinearGradientBrush(
        in LinearGradientBrushProperties linearGradientBrushProperties,
        in BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        return CreateLinearGradientBrush(in linearGradientBrushProperties, in brushProperties, gradientStopCollection);
    }

    IRadialGradientBrush IDeviceContext.CreateRadialGradientBrush(
        in RadialGradientBrushProperties radialGradientBrushProperties,
        in BrushProperties? brushProperties,
        IGradientStopCollection gradientStopCollection)
    {
        return CreateRadialGradientBrush(in radialGradientBrushProperties, in brushProperties, gradientStopCollection);
    }

    /// <summary>
    /// The two CreateSharedBitmap overloads differ only in their source, a locked bitmap or an
    /// existing device bitmap, and each forwards to the matching overload.
    /// </summary>
    IDeviceBitmap IDeviceContext.CreateSharedBitmap(IBitmapLock bitmapLock, in SharedBitmapProperties? bitmapProperties = default)
    {
        return CreateSharedBitmap(bitmapLock, in bitmapProperties);
    }

    IDeviceBitmap IDeviceContext.CreateSharedBitmap(IDeviceBitmap bitmap, in SharedBitmapProperties? bitmapProperties = default)
    {
        return CreateSharedBitmap(bitmap, in bitmapProperties);
    }

    ISolidColorBrush IDeviceContext.CreateSolidColorBrush(ColorRgba128Float color, in BrushProperties? brushProperties = default)
    {
        return CreateSolidColorBrush(color, in brushProperties);
    }

    /// <summary>
    /// glyphTransform is an out parameter assigned by the inherited method and handed straight back
    /// to the caller.
    /// </summary>
    IDeviceImage IDeviceContext.GetColorBitmapGlyphImage(
        PaintDotNet.DirectWrite.GlyphImageFormats glyphImageFormat,
        Point2Float glyphOrigin,
        PaintDotNet.DirectWrite.IFontFace fontFace,
        float fontEmSize,
        ushort glyphIndex,
        bool isSideways,
        in Matrix3x2Float? worldTransform,
        Vector2Float dpi,
        out Matrix3x2Float glyphTransform)
    {
        return GetColorBitmapGlyphImage(glyphImageFormat, glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, dpi, out glyphTransform);
    }

    ICommandList IDeviceContext.GetSvgGlyphImage(
        Point2Float glyphOrigin,
        PaintDotNet.DirectWrite.IFontFace fontFace,
        float fontEmSize,
        ushort glyphIndex,
        bool isSideways,
        in Matrix3x2Float? worldTransform,
        IDeviceBrush defaultFillBrush,
        ISvgGlyphStyle svgGlyphStyle,
        int colorPaletteIndex,
        out Matrix3x2Float glyphTransform)
    {
        return GetSvgGlyphImage(glyphOrigin, fontFace, fontEmSize, glyphIndex, isSideways, in worldTransform, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, out glyphTransform);
    }

    /// <summary>
    /// A null clearColor is forwarded unchanged; the inherited Clear decides what that means.
    /// </summary>
    void IDeviceContext.Clear(in ColorRgba128Float? clearColor = default)
    {
        Clear(in clearColor);
    }

    void IDeviceContext.BlendImage(
        IDeviceImage image,
        BlendMode blendMode,
        Point2Float? targetOffset = default,
        in RectFloat? imageRect = default,
        InterpolationMode interpolationMode = InterpolationMode.Linear)
    {
        BlendImage(image, blendMode, targetOffset, in imageRect, interpolationMode);
    }

    /// <summary>
    /// The optional rectangles and the perspective matrix travel as nullable in parameters, so
    /// omitted values stay null all the way to the inherited DrawBitmap.
    /// </summary>
    void IDeviceContext.DrawBitmap(
        IDeviceBitmap bitmap,
        in RectFloat? dstRect = default,
        float opacity = 1f,
        InterpolationMode interpolationMode = InterpolationMode.Linear,
        in RectFloat? srcRect = default,
        in Matrix4x4Float? perspectiveTransform = default)
    {
        DrawBitmap(bitmap, in dstRect, opacity, interpolationMode, in srcRect, in perspectiveTransform);
    }

    void IDeviceContext.DrawColorBitmapGlyphRun(
        PaintDotNet.DirectWrite.GlyphImageFormats glyphImageFormats,
        Point2Float baselineOrigin,
        in PaintDotNet.DirectWrite.GlyphRun glyphRun,
        PaintDotNet.DirectWrite.TextMeasuringMode measuringMode = PaintDotNet.DirectWrite.TextMeasuringMode.Natural,
        ColorBitmapGlyphSnapOption bitmapSnapOption = ColorBitmapGlyphSnapOption.Default)
    {
        DrawColorBitmapGlyphRun(glyphImageFormats, baselineOrigin, in glyphRun, measuringMode, bitmapSnapOption);
    }

    void IDeviceContext.DrawGdiMetafile(IGdiMetafile gdiMetafile, RectFloat destinationRectangle, in RectFloat? sourceRectangle = default)
    {
        DrawGdiMetafile(gdiMetafile, destinationRectangle, in sourceRectangle);
    }

    void IDeviceContext.DrawGlyphRun(
        Point2Float baselineOrigin,
        in PaintDotNet.DirectWrite.GlyphRun glyphRun,
        in PaintDotNet.DirectWrite.GlyphRunDescription glyphRunDescription,
        IDeviceBrush foregroundBrush,
        PaintDotNet.DirectWrite.TextMeasuringMode measuringMode = PaintDotNet.DirectWrite.TextMeasuringMode.Natural)
    {
        DrawGlyphRun(baselineOrigin, in glyphRun, in glyphRunDescription, foregroundBrush, measuringMode);
    }

    void IDeviceContext.DrawImage(
        IDeviceImage image,
        Point2Float? targetOffset = default,
        in RectFloat? imageRect = default,
        InterpolationMode interpolationMode = InterpolationMode.Linear,
        CompositeMode compositeMode = CompositeMode.SourceOver)
    {
        DrawImage(image, targetOffset, in imageRect, interpolationMode, compositeMode);
    }

    void IDeviceContext.DrawRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush, float strokeWidth = 1f, IStrokeStyle strokeStyle = null)
    {
        DrawRoundedRectangle(in roundedRect, brush, strokeWidth, strokeStyle);
    }

    void IDeviceContext.DrawSvgGlyphRun(
        Point2Float baselineOrigin,
        in PaintDotNet.DirectWrite.GlyphRun glyphRun,
        IDeviceBrush defaultFillBrush = null,
        ISvgGlyphStyle svgGlyphStyle = null,
        int colorPaletteIndex = 0,
        PaintDotNet.DirectWrite.TextMeasuringMode measuringMode = PaintDotNet.DirectWrite.TextMeasuringMode.Natural)
    {
        DrawSvgGlyphRun(baselineOrigin, in glyphRun, defaultFillBrush, svgGlyphStyle, colorPaletteIndex, measuringMode);
    }

    void IDeviceContext.FillOpacityMask(
        IDeviceBitmap opacityMask,
        IDeviceBrush brush,
        in RectFloat? dstRect = default,
        in RectFloat? srcRect = default)
    {
        FillOpacityMask(opacityMask, brush, in dstRect, in srcRect);
    }

    void IDeviceContext.FillRoundedRectangle(in RoundedRect roundedRect, IDeviceBrush brush)
    {
        FillRoundedRectangle(in roundedRect, brush);
    }

    RectFloat IDeviceContext.GetGlyphRunWorldBounds(
        Point2Float baselineOrigin,
        in PaintDotNet.DirectWrite.GlyphRun glyphRun,
        PaintDotNet.DirectWrite.TextMeasuringMode measuringMode = PaintDotNet.DirectWrite.TextMeasuringMode.Natural)
    {
        return GetGlyphRunWorldBounds(baselineOrigin, in glyphRun, measuringMode);
    }

    /// <summary>
    /// The input descriptions are forwarded as a span, so no copy is made here; the returned list
    /// comes from the inherited method.
    /// </summary>
    IReadOnlyList<RectFloat> IDeviceContext.GetEffectRequiredInputRectangles(
        IDeviceEffect renderEffect,
        in RectFloat? renderImageRectangle,
        ReadOnlySpan<EffectInputDescription> inputDescriptions)
    {
        return GetEffectRequiredInputRectangles(renderEffect, in renderImageRectangle, inputDescriptions);
    }

    /// <summary>
    /// Effect creation belongs to IDeviceEffectFactory, which this class also declares, and the
    /// effect ID is forwarded by reference.
    /// </summary>
    IDeviceEffect IDeviceEffectFactory.CreateEffect(in DeviceEffectID effectID)
    {
        return CreateEffect(in effectID);
    }

    /// <summary>
    /// Unlike the other handles, this one returns the field stored by this class rather than the
    /// base's native object, because the base was built from the ID2D1DeviceContext6 pointer.
    /// </summary>
    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1DCRenderTarget self;

        public ID2D1DCRenderTarget* pD2D1DCRenderTarget
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => self.pD2D1DCRenderTarget;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1DCRenderTarget self)
        {
            // Disposal is checked once, when the handle is made; Dispose then only keeps the
            // wrapper reachable until the caller's using scope ends.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
