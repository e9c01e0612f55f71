/*
 * Exposes a managed IDCDeviceContext to native code as a COM object that implements
 * ID2D1DCRenderTarget, in a struct laid out the way COM expects: a vtable pointer first, then a
 * second IUnknown vtable used for aggregation. Native callers enter through the static
 * UnmanagedCallersOnly methods in the vtable, and each turns the incoming struct pointer back into
 * the struct and calls its instance method. Nearly all instance methods hand off to shared generic
 * Impl helpers on CD2D1RenderTargetCcw or CD2D1ResourceCcw. Initialize must run before any vtable
 * call, because it installs the vtables, picks the controlling IUnknown and holds the managed
 * object in a pooled GCHandle. The public IUnknown methods go through that controlling IUnknown,
 * while a separate internal reference count decides when FinalRelease disposes the object if
 * asked, returns the handle and calls FreeComObject.
 */
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using PaintDotNet.Windows;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1;
using static TerraFX.Interop.DirectX.D2D1_INTERPOLATION_MODE;
using static TerraFX.Interop.DirectX.DXGI_FORMAT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1DCRenderTarget, IDCDeviceContext>]
internal unsafe partial struct CD2D1DCRenderTargetCcw
    : ID2D1DCRenderTarget.Interface,
      INativeGuid,
      IComCallableWrapper<IDCDeviceContext>,
      IComGetObject<IDCDeviceContext>
{
    /// <summary>
    /// All per-instance state lives in this one field. It has to stay at the start of the struct,
    /// because native callers treat a pointer to the struct as a pointer to its vtable pointer, and
    /// GeneratedFields begins with that pointer.
    /// </summary>
    private GeneratedFields generatedFields;

    /// <summary>
    /// Supplies the interface ID pointer for this wrapper type through NativeGuidHelper. It is a
    /// static interface member, so generic code can ask for it without having an instance.
    /// </summary>
    static Guid* INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1DCRenderTargetCcw>();

    /// <summary>
    /// Runs once when the module loads, because of ModuleInitializer, so the factory is registered
    /// before other code in the module can ask for a wrapper around an IDCDeviceContext.
    /// </summary>
    [ModuleInitializer]
    internal static void Register()
    {
        // Only the two base interfaces of ID2D1DCRenderTarget are listed here; the primary
        // interface ID goes in as its own argument below.
        ReadOnlySpan<Guid> interfaceIdsSpan =
        [
            __uuidof<ID2D1RenderTarget>(),
            __uuidof<ID2D1Resource>()
        ];

        // Registers this struct as the wrapper factory for IDCDeviceContext under the
        // ID2D1DCRenderTarget interface ID, with the span above as the additional IDs.
        ComObject.RegisterCcwFactory<CD2D1DCRenderTargetCcw, IDCDeviceContext>(
            __uuidof<ID2D1DCRenderTarget>(), 
            interfaceIdsSpan);
    }

    /// <summary>
    /// Prepares a wrapper in place for one managed object. pUnkOuter is the controlling IUnknown
    /// when the wrapper is aggregated and null otherwise, and disposeObject says whether
    /// FinalRelease should dispose the object. Returns S_OK, or the HResult of the exception thrown
    /// while renting the handle.
    /// </summary>
    public HRESULT Initialize(IUnknown* pUnkOuter, IDCDeviceContext @object, bool disposeObject)
    {
        // Both vtable pointers are copied from the shared static tables, so every instance points
        // at the same tables and nothing per-instance is allocated for them.
        this.generatedFields.vtbl = vtblStatic;
        this.generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;

        this.generatedFields.pUnkOuter = pUnkOuter;
        // The count starts at zero rather than one. The first InternalAddRef brings it to 1, and
        // the matching InternalRelease brings it back to 0 and triggers FinalRelease.
        generatedFields.refCount = 0;
        generatedFields.disposeObject = disposeObject;

        // Without an outer object the wrapper controls its own lifetime. pUnkOuter is pointed at
        // this wrapper's own internal IUnknown, so the public QueryInterface, AddRef and Release
        // below end up at the internal methods and the internal count.
        if (pUnkOuter == null)
        {
            this.generatedFields.pUnkOuter = GetInternalIUnknown();
        }

        try
        {
            // A Normal GCHandle keeps the managed object reachable while native code holds the
            // wrapper, since the struct holds no other managed reference to it. The handle comes
            // from a shared pool and goes back to it in FinalRelease.
            this.generatedFields.objectHandle = GCHandlePool.Shared.Rent(@object, GCHandleType.Normal);
        }
        catch (Exception ex)
        {
            // An exception must not cross into native code, so it is parked with ExceptionTunnel
            // and only its HResult is returned. The vtable and outer-pointer fields set above stay
            // assigned in that case.
            ExceptionTunnel.SetException(ex);

            return ex.HResult;
        }

        return HRESULT.S_OK;
    }

    /// <summary>
    /// Runs once, when InternalRelease drops the count to exactly zero. Any exception here is
    /// rethrown as FailFastException rather than turned into an error code, since Release returns
    /// only a count and has no way to report failure.
    /// </summary>
    private unsafe void FinalRelease()
    {
        // This step runs before the managed object is disposed and before the handle is returned,
        // so anything added here can still reach the object through GetObject.
        try
        {
            // chance to release things like AddRef'ed COM objects
        }
        catch (Exception ex)
        {
            throw new FailFastException(ex);
        }

        // Disposal must come before the handle is returned, since GetObject reads the object
        // through that handle. The null-conditional call skips the call when the handle's target
        // is null.
        if (generatedFields.disposeObject)
        {
            try
            {
                GetObject()?.Dispose();
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }
        }

        // Return the GCHandle so it can be re-used
        GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, GCHandleType.Normal);
        // The outer pointer is cleared so the wrapper no longer refers to its controlling
        // IUnknown. FreeComObject comes last so that every field access above is finished before
        // it runs.
        this.generatedFields.pUnkOuter = null;
        this.FreeComObject();
    }

    /// <summary>
    /// Turns the ref to this struct into a raw pointer. This is valid only while the struct sits at
    /// a fixed address, as it does when native callers reach it through a raw pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private CD2D1DCRenderTargetCcw* GetThis()
    {
        return (CD2D1DCRenderTargetCcw*)Unsafe.AsPointer(ref this);
    }

    /// <summary>
    /// Reads the managed object through the pooled handle. FinalRelease gives the handle back, so
    /// this is meaningful only before that.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDCDeviceContext GetObject() => generatedFields.objectHandle.Target;

    /// <summary>
    /// The three public IUnknown methods never touch this wrapper's own count directly. They go
    /// through pUnkOuter, which is either the aggregating object or this wrapper's internal
    /// IUnknown, so an aggregated wrapper shares the outer object's identity and lifetime.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HRESULT QueryInterface(Guid* riid, void** ppvObject) => this.generatedFields.pUnkOuter->QueryInterface(riid, ppvObject);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint AddRef() => this.generatedFields.pUnkOuter->AddRef();

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint Release() => this.generatedFields.pUnkOuter->Release();

    /// <summary>
    /// Resource-level calls go to CD2D1ResourceCcw and render-target calls go to
    /// CD2D1RenderTargetCcw. Each Impl is generic over the wrapper type and takes the struct by
    /// ref, so the same Impl methods can be shared by other wrapper types and the struct is not
    /// copied for the call.
    /// </summary>
    public void GetFactory(ID2D1Factory** factory) => CD2D1ResourceCcw.GetFactoryImpl<CD2D1DCRenderTargetCcw>(ref this, factory);

    /// <summary>
    /// Every create method passes its out pointer straight through. This wrapper adds no checks, so
    /// null handling and the returned HRESULT are whatever the shared Impl produces.
    /// </summary>
    public HRESULT CreateBitmap(D2D_SIZE_U size, void* srcData, uint pitch, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap) => CD2D1RenderTargetCcw.CreateBitmapImpl<CD2D1DCRenderTargetCcw>(ref this, size, srcData, pitch, bitmapProperties, bitmap);

    public HRESULT CreateBitmapFromWicBitmap(IWICBitmapSource* wicBitmapSource, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap) => CD2D1RenderTargetCcw.CreateBitmapFromWicBitmapImpl<CD2D1DCRenderTargetCcw>(ref this, wicBitmapSource, bitmapProperties, bitmap);

    public HRESULT CreateSharedBitmap(Guid* riid, void* data, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap) => CD2D1RenderTargetCcw.CreateSharedBitmapImpl<CD2D1DCRenderTargetCcw>(ref this, riid, data, bitmapProperties, bitmap);

    public HRESULT CreateBitmapBrush(ID2D1Bitmap* bitmap, D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1BitmapBrush** bitmapBrush) => CD2D1RenderTargetCcw.CreateBitmapBrushImpl<CD2D1DCRenderTargetCcw>(ref this, bitmap, bitmapBrushProperties, brushProperties, bitmapBrush);

    /// <summary>
    /// The colour and brush properties arrive as pointers and are forwarded without being read
    /// here.
    /// </summary>
    public HRESULT CreateSolidColorBrush(DXGI_RGBA* color, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1SolidColorBrush** solidColorBrush) => CD2D1RenderTargetCcw.CreateSolidColorBrushImpl<CD2D1DCRenderTargetCcw>(ref this, color, brushProperties, solidColorBrush);

    public HRESULT CreateGradientStopCollection(D2D1_GRADIENT_STOP* gradientStops, uint gradientStopsCount, D2D1_GAMMA colorInterpolationGamma, D2D1_EXTEND_MODE extendMode, ID2D1GradientStopCollection** gradientStopCollection) => CD2D1RenderTargetCcw.CreateGradientStopCollectionImpl<CD2D1DCRenderTargetCcw>(ref this, gradientStops, gradientStopsCount, colorInterpolationGamma, extendMode, gradientStopCollection);

    public HRESULT CreateLinearGradientBrush(D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1GradientStopCollection* gradientStopCollection, ID2D1LinearGradientBrush** linearGradientBrush) => CD2D1RenderTargetCcw.CreateLinearGradientBrushImpl<CD2D1DCRenderTargetCcw>(ref this, linearGradientBrushProperties, brushProperties, gradientStopCollection, linearGradientBrush);

    public HRESULT CreateRadialGradientBrush(D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1GradientStopCollection* gradientStopCollection, ID2D1RadialGradientBrush** radialGradientBrush) => CD2D1RenderTargetCcw.CreateRadialGradientBrushImpl<CD2D1DCRenderTargetCcw>(ref this, radialGradientBrushProperties, brushProperties, gradientStopCollection, radialGradientBrush);

    public HRESULT CreateCompatibleRenderTarget(D2D_SIZE_F* desiredSize, D2D_SIZE_U* desiredPixelSize, D2D1_PIXEL_FORMAT* desiredFormat, D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options, ID2D1BitmapRenderTarget** bitmapRenderTarget) => CD2D1RenderTargetCcw.CreateCompatibleRenderTargetImpl<CD2D1DCRenderTargetCcw>(ref this, desiredSize, desiredPixelSize, desiredFormat, options, bitmapRenderTarget);

    /// <summary>
    /// Layer and mesh creation follow the same pass-through pattern: the out pointer is handed to
    /// the Impl and its HRESULT is returned unchanged.
    /// </summary>
    public HRESULT CreateLayer(D2D_SIZE_F* size, ID2D1Layer** layer) => CD2D1RenderTargetCcw.CreateLayerImpl<CD2D1DCRenderTargetCcw>(ref this, size, layer);

    public HRESULT CreateMesh(ID2D1Mesh** mesh) => CD2D1RenderTargetCcw.CreateMeshImpl<CD2D1DCRenderTargetCcw>(ref this, mesh);

    public void DrawLine(D2D_POINT_2F point0, D2D_POINT_2F point1, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle) => CD2D1RenderTargetCcw.DrawLineImpl<CD2D1DCRenderTargetCcw>(ref this, point0, point1, brush, strokeWidth, strokeStyle);

    public void DrawRectangle(D2D_RECT_F* rect, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle) => CD2D1RenderTargetCcw.DrawRectangleImpl<CD2D1DCRenderTargetCcw>(ref this, rect, brush, strokeWidth, strokeStyle);

    /// <summary>
    /// Draw and fill calls return void at the COM level, so this wrapper cannot report a failure
    /// from them to the caller.
    /// </summary>
    public void FillRectangle(D2D_RECT_F* rect, ID2D1Brush* brush) => CD2D1RenderTargetCcw.FillRectangleImpl<CD2D1DCRenderTargetCcw>(ref this, rect, brush);

    public void DrawRoundedRectangle(D2D1_ROUNDED_RECT* roundedRect, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle) => CD2D1RenderTargetCcw.DrawRoundedRectangleImpl<CD2D1DCRenderTargetCcw>(ref this, roundedRect, brush, strokeWidth, strokeStyle);

    public void FillRoundedRectangle(D2D1_ROUNDED_RECT* roundedRect, ID2D1Brush* brush) => CD2D1RenderTargetCcw.FillRoundedRectangleImpl<CD2D1DCRenderTargetCcw>(ref this, roundedRect, brush);

    public void DrawEllipse(D2D1_ELLIPSE* ellipse, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle) => CD2D1RenderTargetCcw.DrawEllipseImpl<CD2D1DCRenderTargetCcw>(ref this, ellipse, brush, strokeWidth, strokeStyle);

    public void FillEllipse(D2D1_ELLIPSE* ellipse, ID2D1Brush* brush) => CD2D1RenderTargetCcw.FillEllipseImpl<CD2D1DCRenderTargetCcw>(ref this, ellipse, brush);

    public void DrawGeometry(ID2D1Geometry* geometry, ID2D1Brush* brush, float strokeWidth, ID2D1StrokeStyle* strokeStyle) => CD2D1RenderTargetCcw.DrawGeometryImpl<CD2D1DCRenderTargetCcw>(ref this, geometry, brush, strokeWidth, strokeStyle);

    public void FillGeometry(ID2D1Geometry* geometry, ID2D1Brush* brush, ID2D1Brush* opacityBrush) => CD2D1RenderTargetCcw.FillGeometryImpl<CD2D1DCRenderTargetCcw>(ref this, geometry, brush, opacityBrush);

    public void FillMesh(ID2D1Mesh* mesh, ID2D1Brush* brush) => CD2D1RenderTargetCcw.FillMeshImpl<CD2D1DCRenderTargetCcw>(ref this, mesh, brush);

    public void FillOpacityMask(ID2D1Bitmap* opacityMask, ID2D1Brush* brush, D2D1_OPACITY_MASK_CONTENT content, D2D_RECT_F* destinationRectangle, D2D_RECT_F* sourceRectangle) => CD2D1RenderTargetCcw.FillOpacityMaskImpl<CD2D1DCRenderTargetCcw>(ref this, opacityMask, brush, destinationRectangle, sourceRectangle);

    /// <summary>
    /// The older D2D1_BITMAP_INTERPOLATION_MODE is cast to D2D1_INTERPOLATION_MODE, whose
    /// nearest-neighbor and linear values have the same numbers. The trailing argument is null
    /// because this interface's DrawBitmap has no such parameter.
    /// </summary>
    public void DrawBitmap(ID2D1Bitmap* bitmap, D2D_RECT_F* destinationRectangle, float opacity, D2D1_BITMAP_INTERPOLATION_MODE interpolationMode, D2D_RECT_F* sourceRectangle) => CD2D1RenderTargetCcw.DrawBitmapImpl<CD2D1DCRenderTargetCcw>(ref this, bitmap, destinationRectangle, opacity, (D2D1_INTERPOLATION_MODE)interpolationMode, sourceRectangle, null);

    /// <summary>
    /// The character pointer and its length are forwarded as a pair; stringLength, not a
    /// terminator, bounds the text passed along.
    /// </summary>
    public void DrawText(char* @string, uint stringLength, IDWriteTextFormat* textFormat, D2D_RECT_F* layoutRect, ID2D1Brush* defaultFillBrush, D2D1_DRAW_TEXT_OPTIONS options, DWRITE_MEASURING_MODE measuringMode) => CD2D1RenderTargetCcw.DrawTextImpl<CD2D1DCRenderTargetCcw>(ref this, @string, stringLength, textFormat, layoutRect, defaultFillBrush, options, measuringMode);

    public void DrawTextLayout(D2D_POINT_2F origin, IDWriteTextLayout* textLayout, ID2D1Brush* defaultFillBrush, D2D1_DRAW_TEXT_OPTIONS options) => CD2D1RenderTargetCcw.DrawTextLayoutImpl<CD2D1DCRenderTargetCcw>(ref this, origin, textLayout, defaultFillBrush, options);

    /// <summary>
    /// The shared Impl takes one more argument than this interface's DrawGlyphRun, and null is
    /// passed for it in the third position.
    /// </summary>
    public void DrawGlyphRun(D2D_POINT_2F baselineOrigin, DWRITE_GLYPH_RUN* glyphRun, ID2D1Brush* foregroundBrush, DWRITE_MEASURING_MODE measuringMode) => CD2D1RenderTargetCcw.DrawGlyphRunImpl<CD2D1DCRenderTargetCcw>(ref this, baselineOrigin, glyphRun, null, foregroundBrush, measuringMode);

    /// <summary>
    /// The matrix pointer is handed straight through; GetTransform below writes through its pointer
    /// in the same way.
    /// </summary>
    public void SetTransform(D2D_MATRIX_3X2_F* transform) => CD2D1RenderTargetCcw.SetTransformImpl<CD2D1DCRenderTargetCcw>(ref this, transform);

    public void GetTransform(D2D_MATRIX_3X2_F* transform) => CD2D1RenderTargetCcw.GetTransformImpl<CD2D1DCRenderTargetCcw>(ref this, transform);

    public void SetAntialiasMode(D2D1_ANTIALIAS_MODE antialiasMode) => CD2D1RenderTargetCcw.SetAntialiasModeImpl<CD2D1DCRenderTargetCcw>(ref this, antialiasMode);

    public D2D1_ANTIALIAS_MODE GetAntialiasMode() => CD2D1RenderTargetCcw.GetAntialiasModeImpl<CD2D1DCRenderTargetCcw>(ref this);

    public void SetTextAntialiasMode(D2D1_TEXT_ANTIALIAS_MODE textAntialiasMode) => CD2D1RenderTargetCcw.SetTextAntialiasModeImpl<CD2D1DCRenderTargetCcw>(ref this, textAntialiasMode);

    public D2D1_TEXT_ANTIALIAS_MODE GetTextAntialiasMode() => CD2D1RenderTargetCcw.GetTextAntialiasModeImpl<CD2D1DCRenderTargetCcw>(ref this);

    /// <summary>
    /// Text rendering parameters are set through a single pointer and read back through a
    /// pointer-to-pointer out parameter, both forwarded unchanged.
    /// </summary>
    public void SetTextRenderingParams(IDWriteRenderingParams* textRenderingParams) => CD2D1RenderTargetCcw.SetTextRenderingParamsImpl<CD2D1DCRenderTargetCcw>(ref this, textRenderingParams);

    public void GetTextRenderingParams(IDWriteRenderingParams** textRenderingParams) => CD2D1RenderTargetCcw.GetTextRenderingParamsImpl<CD2D1DCRenderTargetCcw>(ref this, textRenderingParams);

    public void SetTags(ulong tag1, ulong tag2) => CD2D1RenderTargetCcw.SetTagsImpl<CD2D1DCRenderTargetCcw>(ref this, tag1, tag2);

    public void GetTags(ulong* tag1, ulong* tag2) => CD2D1RenderTargetCcw.GetTagsImpl<CD2D1DCRenderTargetCcw>(ref this, tag1, tag2);

    /// <summary>
    /// Layers, and the axis-aligned clips further down, are pushed and popped through the shared
    /// Impl. The wrapper keeps no stack of its own, so any pairing rule is left to that Impl.
    /// </summary>
    public void PushLayer(D2D1_LAYER_PARAMETERS* layerParameters, ID2D1Layer* layer) => CD2D1RenderTargetCcw.PushLayerImpl<CD2D1DCRenderTargetCcw>(ref this, layerParameters, layer);

    public void PopLayer() => CD2D1RenderTargetCcw.PopLayerImpl<CD2D1DCRenderTargetCcw>(ref this);

    /// <summary>
    /// The tag pointers are output parameters, passed through unchanged together with the Impl's
    /// HRESULT.
    /// </summary>
    public HRESULT Flush(ulong* tag1, ulong* tag2) => CD2D1RenderTargetCcw.FlushImpl<CD2D1DCRenderTargetCcw>(ref this, tag1, tag2);

    /// <summary>
    /// The drawing state block is supplied by the caller, and saving and restoring go through it
    /// with nothing kept in this struct.
    /// </summary>
    public void SaveDrawingState(ID2D1DrawingStateBlock* drawingStateBlock) => CD2D1RenderTargetCcw.SaveDrawingStateImpl<CD2D1DCRenderTargetCcw>(ref this, drawingStateBlock);

    public void RestoreDrawingState(ID2D1DrawingStateBlock* drawingStateBlock) => CD2D1RenderTargetCcw.RestoreDrawingStateImpl<CD2D1DCRenderTargetCcw>(ref this, drawingStateBlock);

    public void PushAxisAlignedClip(D2D_RECT_F* clipRect, D2D1_ANTIALIAS_MODE antialiasMode) => CD2D1RenderTargetCcw.PushAxisAlignedClipImpl<CD2D1DCRenderTargetCcw>(ref this, clipRect, antialiasMode);

    public void PopAxisAlignedClip() => CD2D1RenderTargetCcw.PopAxisAlignedClipImpl<CD2D1DCRenderTargetCcw>(ref this);

    /// <summary>
    /// The clear colour arrives as a pointer and is not read or checked here.
    /// </summary>
    public void Clear(DXGI_RGBA* clearColor) => CD2D1RenderTargetCcw.ClearImpl<CD2D1DCRenderTargetCcw>(ref this, clearColor);

    /// <summary>
    /// BeginDraw has a void signature, so this wrapper cannot report a failure from it. EndDraw is
    /// the call that returns an HRESULT.
    /// </summary>
    public void BeginDraw() => CD2D1RenderTargetCcw.BeginDrawImpl<CD2D1DCRenderTargetCcw>(ref this);

    public HRESULT EndDraw(ulong* tag1, ulong* tag2) => CD2D1RenderTargetCcw.EndDrawImpl<CD2D1DCRenderTargetCcw>(ref this, tag1, tag2);

    /// <summary>
    /// Size, format and DPI queries return by value, and the unmanaged entry points below pass
    /// those structs back unchanged.
    /// </summary>
    public D2D1_PIXEL_FORMAT GetPixelFormat() => CD2D1RenderTargetCcw.GetPixelFormatImpl<CD2D1DCRenderTargetCcw>(ref this);

    public void SetDpi(float dpiX, float dpiY) => CD2D1RenderTargetCcw.SetDpiImpl<CD2D1DCRenderTargetCcw>(ref this, dpiX, dpiY);

    public void GetDpi(float* dpiX, float* dpiY) => CD2D1RenderTargetCcw.GetDpiImpl<CD2D1DCRenderTargetCcw>(ref this, dpiX, dpiY);

    public D2D_SIZE_F GetSize() => CD2D1RenderTargetCcw.GetSizeImpl<CD2D1DCRenderTargetCcw>(ref this);

    public D2D_SIZE_U GetPixelSize() => CD2D1RenderTargetCcw.GetPixelSizeImpl<CD2D1DCRenderTargetCcw>(ref this);

    public uint GetMaximumBitmapSize() => CD2D1RenderTargetCcw.GetMaximumBitmapSizeImpl<CD2D1DCRenderTargetCcw>(ref this);

    /// <summary>
    /// IsSupported returns BOOL, and the unmanaged entry point below casts it to int for the native
    /// caller.
    /// </summary>
    public BOOL IsSupported(D2D1_RENDER_TARGET_PROPERTIES* renderTargetProperties) => CD2D1RenderTargetCcw.IsSupportedImpl<CD2D1DCRenderTargetCcw>(ref this, renderTargetProperties);

    /// <summary>
    /// The numbered private methods only bridge entry points whose names carry a numeric suffix to
    /// the public methods without one; each adds nothing but the call.
    /// </summary>
    private HRESULT CreateBitmap1(D2D_SIZE_U size, void* srcData, uint pitch, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap) => CreateBitmap(size, srcData, pitch, bitmapProperties, bitmap);

    private HRESULT CreateBitmapFromWicBitmap1(IWICBitmapSource* wicBitmapSource, D2D1_BITMAP_PROPERTIES* bitmapProperties, ID2D1Bitmap** bitmap) => CreateBitmapFromWicBitmap(wicBitmapSource, bitmapProperties, bitmap);

    private HRESULT CreateBitmapBrush2(ID2D1Bitmap* bitmap, D2D1_BITMAP_BRUSH_PROPERTIES* bitmapBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1BitmapBrush** bitmapBrush) => CreateBitmapBrush(bitmap, bitmapBrushProperties, brushProperties, bitmapBrush);

    private HRESULT CreateSolidColorBrush1(DXGI_RGBA* color, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1SolidColorBrush** solidColorBrush) => CreateSolidColorBrush(color, brushProperties, solidColorBrush);

    private HRESULT CreateGradientStopCollection1(D2D1_GRADIENT_STOP* gradientStops, uint gradientStopsCount, D2D1_GAMMA colorInterpolationGamma, D2D1_EXTEND_MODE extendMode, ID2D1GradientStopCollection** gradientStopCollection) => CreateGradientStopCollection(gradientStops, gradientStopsCount, colorInterpolationGamma, extendMode, gradientStopCollection);

    private HRESULT CreateLinearGradientBrush1(D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* linearGradientBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1GradientStopCollection* gradientStopCollection, ID2D1LinearGradientBrush** linearGradientBrush) => CreateLinearGradientBrush(linearGradientBrushProperties, brushProperties, gradientStopCollection, linearGradientBrush);

    private HRESULT CreateRadialGradientBrush1(D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* radialGradientBrushProperties, D2D1_BRUSH_PROPERTIES* brushProperties, ID2D1GradientStopCollection* gradientStopCollection, ID2D1RadialGradientBrush** radialGradientBrush) => CreateRadialGradientBrush(radialGradientBrushProperties, brushProperties, gradientStopCollection, radialGradientBrush);

    private HRESULT CreateCompatibleRenderTarget5(D2D_SIZE_F* desiredSize, D2D_SIZE_U* desiredPixelSize, D2D1_PIXEL_FORMAT* desiredFormat, D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS options, ID2D1BitmapRenderTarget** bitmapRenderTarget) => CreateCompatibleRenderTarget(desiredSize, desiredPixelSize, desiredFormat, options, bitmapRenderTarget);

    private HRESULT CreateLayer2(D2D_SIZE_F* size, ID2D1Layer** layer) => CreateLayer(size, layer);

    /// <summary>
    /// Each static below is a vtable entry. Native code calls it with the wrapper's address as the
    /// first argument, CallConvMemberFunction matches the member-function convention of COM
    /// methods, and the body dereferences pThis to reach the instance method. HRESULT and BOOL
    /// results are cast to int at this boundary.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int QueryInterface(CD2D1DCRenderTargetCcw* pThis, Guid* arg1, void** arg2) => (*pThis).QueryInterface(arg1, arg2);

    /// <summary>
    /// AddRef and Release in the public vtable go to the controlling IUnknown, not to the internal
    /// count.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint AddRef(CD2D1DCRenderTargetCcw* pThis) => (*pThis).AddRef();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint Release(CD2D1DCRenderTargetCcw* pThis) => (*pThis).Release();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void GetFactory(CD2D1DCRenderTargetCcw* pThis, ID2D1Factory** arg1) => (*pThis).GetFactory(arg1);

    /// <summary>
    /// Numbered entry points call the numbered private bridges, which in turn call the public
    /// methods without the suffix.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateBitmap1(CD2D1DCRenderTargetCcw* pThis, D2D_SIZE_U arg1, void* arg2, uint arg3, D2D1_BITMAP_PROPERTIES* arg4, ID2D1Bitmap** arg5) => (int)(*pThis).CreateBitmap1(arg1, arg2, arg3, arg4, arg5);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateBitmapFromWicBitmap1(CD2D1DCRenderTargetCcw* pThis, IWICBitmapSource* arg1, D2D1_BITMAP_PROPERTIES* arg2, ID2D1Bitmap** arg3) => (int)(*pThis).CreateBitmapFromWicBitmap1(arg1, arg2, arg3);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateSharedBitmap(CD2D1DCRenderTargetCcw* pThis, Guid* arg1, void* arg2, D2D1_BITMAP_PROPERTIES* arg3, ID2D1Bitmap** arg4) => (int)(*pThis).CreateSharedBitmap(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateBitmapBrush2(CD2D1DCRenderTargetCcw* pThis, ID2D1Bitmap* arg1, D2D1_BITMAP_BRUSH_PROPERTIES* arg2, D2D1_BRUSH_PROPERTIES* arg3, ID2D1BitmapBrush** arg4) => (int)(*pThis).CreateBitmapBrush2(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateSolidColorBrush1(CD2D1DCRenderTargetCcw* pThis, DXGI_RGBA* arg1, D2D1_BRUSH_PROPERTIES* arg2, ID2D1SolidColorBrush** arg3) => (int)(*pThis).CreateSolidColorBrush1(arg1, arg2, arg3);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateGradientStopCollection1(CD2D1DCRenderTargetCcw* pThis, D2D1_GRADIENT_STOP* arg1, uint arg2, D2D1_GAMMA arg3, D2D1_EXTEND_MODE arg4, ID2D1GradientStopCollection** arg5) => (int)(*pThis).CreateGradientStopCollection1(arg1, arg2, arg3, arg4, arg5);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateLinearGradientBrush1(CD2D1DCRenderTargetCcw* pThis, D2D1_LINEAR_GRADIENT_BRUSH_PROPERTIES* arg1, D2D1_BRUSH_PROPERTIES* arg2, ID2D1GradientStopCollection* arg3, ID2D1LinearGradientBrush** arg4) => (int)(*pThis).CreateLinearGradientBrush1(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateRadialGradientBrush1(CD2D1DCRenderTargetCcw* pThis, D2D1_RADIAL_GRADIENT_BRUSH_PROPERTIES* arg1, D2D1_BRUSH_PROPERTIES* arg2, ID2D1GradientStopCollection* arg3, ID2D1RadialGradientBrush** arg4) => (int)(*pThis).CreateRadialGradientBrush1(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateCompatibleRenderTarget5(CD2D1DCRenderTargetCcw* pThis, D2D_SIZE_F* arg1, D2D_SIZE_U* arg2, D2D1_PIXEL_FORMAT* arg3, D2D1_COMPATIBLE_RENDER_TARGET_OPTIONS arg4, ID2D1BitmapRenderTarget** arg5) => (int)(*pThis).CreateCompatibleRenderTarget5(arg1, arg2, arg3, arg4, arg5);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateLayer2(CD2D1DCRenderTargetCcw* pThis, D2D_SIZE_F* arg1, ID2D1Layer** arg2) => (int)(*pThis).CreateLayer2(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int CreateMesh(CD2D1DCRenderTargetCcw* pThis, ID2D1Mesh** arg1) => (int)(*pThis).CreateMesh(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void DrawLine(CD2D1DCRenderTargetCcw* pThis, D2D_POINT_2F arg1, D2D_POINT_2F arg2, ID2D1Brush* arg3, float arg4, ID2D1StrokeStyle* arg5) => (*pThis).DrawLine(arg1, arg2, arg3, arg4, arg5);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void DrawRectangle(CD2D1DCRenderTargetCcw* pThis, D2D_RECT_F* arg1, ID2D1Brush* arg2, float arg3, ID2D1StrokeStyle* arg4) => (*pThis).DrawRectangle(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void FillRectangle(CD2D1DCRenderTargetCcw* pThis, D2D_RECT_F* arg1, ID2D1Brush* arg2) => (*pThis).FillRectangle(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void DrawRoundedRectangle(CD2D1DCRenderTargetCcw* pThis, D2D1_ROUNDED_RECT* arg1, ID2D1Brush* arg2, float arg3, ID2D1StrokeStyle* arg4) => (*pThis).DrawRoundedRectangle(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void FillRoundedRectangle(CD2D1DCRenderTargetCcw* pThis, D2D1_ROUNDED_RECT* arg1, ID2D1Brush* arg2) => (*pThis).FillRoundedRectangle(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void DrawEllipse(CD2D1DCRenderTargetCcw* pThis, D2D1_ELLIPSE* arg1, ID2D1Brush* arg2, float arg3, ID2D1StrokeStyle* arg4) => (*pThis).DrawEllipse(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void FillEllipse(CD2D1DCRenderTargetCcw* pThis, D2D1_ELLIPSE* arg1, ID2D1Brush* arg2) => (*pThis).FillEllipse(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void DrawGeometry(CD2D1DCRenderTargetCcw* pThis, ID2D1Geometry* arg1, ID2D1Brush* arg2, float arg3, ID2D1StrokeStyle* arg4) => (*pThis).DrawGeometry(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void FillGeometry(CD2D1DCRenderTargetCcw* pThis, ID2D1Geometry* arg1, ID2D1Brush* arg2, ID2D1Brush* arg3) => (*pThis).FillGeometry(arg1, arg2, arg3);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void FillMesh(CD2D1DCRenderTargetCcw* pThis, ID2D1Mesh* arg1, ID2D1Brush* arg2) => (*pThis).FillMesh(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void FillOpacityMask(CD2D1DCRenderTargetCcw* pThis, ID2D1Bitmap* arg1, ID2D1Brush* arg2, D2D1_OPACITY_MASK_CONTENT arg3, D2D_RECT_F* arg4, D2D_RECT_F* arg5) => (*pThis).FillOpacityMask(arg1, arg2, arg3, arg4, arg5);

    /// <summary>
    /// This entry still receives the older interpolation enum; the conversion happens in the
    /// instance DrawBitmap.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void DrawBitmap(CD2D1DCRenderTargetCcw* pThis, ID2D1Bitmap* arg1, D2D_RECT_F* arg2, float arg3, D2D1_BITMAP_INTERPOLATION_MODE arg4, D2D_RECT_F* arg5) => (*pThis).DrawBitmap(arg1, arg2, arg3, arg4, arg5);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void DrawText(CD2D1DCRenderTargetCcw* pThis, char* arg1, uint arg2, IDWriteTextFormat* arg3, D2D_RECT_F* arg4, ID2D1Brush* arg5, D2D1_DRAW_TEXT_OPTIONS arg6, DWRITE_MEASURING_MODE arg7) => (*pThis).DrawText(arg1, arg2, arg3, arg4, arg5, arg6, arg7);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void DrawTextLayout(CD2D1DCRenderTargetCcw* pThis, D2D_POINT_2F arg1, IDWriteTextLayout* arg2, ID2D1Brush* arg3, D2D1_DRAW_TEXT_OPTIONS arg4) => (*pThis).DrawTextLayout(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void DrawGlyphRun(CD2D1DCRenderTargetCcw* pThis, D2D_POINT_2F arg1, DWRITE_GLYPH_RUN* arg2, ID2D1Brush* arg3, DWRITE_MEASURING_MODE arg4) => (*pThis).DrawGlyphRun(arg1, arg2, arg3, arg4);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetTransform(CD2D1DCRenderTargetCcw* pThis, D2D_MATRIX_3X2_F* arg1) => (*pThis).SetTransform(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void GetTransform(CD2D1DCRenderTargetCcw* pThis, D2D_MATRIX_3X2_F* arg1) => (*pThis).GetTransform(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetAntialiasMode(CD2D1DCRenderTargetCcw* pThis, D2D1_ANTIALIAS_MODE arg1) => (*pThis).SetAntialiasMode(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static D2D1_ANTIALIAS_MODE GetAntialiasMode(CD2D1DCRenderTargetCcw* pThis) => (*pThis).GetAntialiasMode();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetTextAntialiasMode(CD2D1DCRenderTargetCcw* pThis, D2D1_TEXT_ANTIALIAS_MODE arg1) => (*pThis).SetTextAntialiasMode(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static D2D1_TEXT_ANTIALIAS_MODE GetTextAntialiasMode(CD2D1DCRenderTargetCcw* pThis) => (*pThis).GetTextAntialiasMode();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetTextRenderingParams(CD2D1DCRenderTargetCcw* pThis, IDWriteRenderingParams* arg1) => (*pThis).SetTextRenderingParams(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void GetTextRenderingParams(CD2D1DCRenderTargetCcw* pThis, IDWriteRenderingParams** arg1) => (*pThis).GetTextRenderingParams(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetTags(CD2D1DCRenderTargetCcw* pThis, ulong arg1, ulong arg2) => (*pThis).SetTags(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void GetTags(CD2D1DCRenderTargetCcw* pThis, ulong* arg1, ulong* arg2) => (*pThis).GetTags(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void PushLayer(CD2D1DCRenderTargetCcw* pThis, D2D1_LAYER_PARAMETERS* arg1, ID2D1Layer* arg2) => (*pThis).PushLayer(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void PopLayer(CD2D1DCRenderTargetCcw* pThis) => (*pThis).PopLayer();

    /// <summary>
    /// Flush and EndDraw are the only draw-session calls in this vtable that return an HRESULT,
    /// cast to int here.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int Flush(CD2D1DCRenderTargetCcw* pThis, ulong* arg1, ulong* arg2) => (int)(*pThis).Flush(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SaveDrawingState(CD2D1DCRenderTargetCcw* pThis, ID2D1DrawingStateBlock* arg1) => (*pThis).SaveDrawingState(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void RestoreDrawingState(CD2D1DCRenderTargetCcw* pThis, ID2D1DrawingStateBlock* arg1) => (*pThis).RestoreDrawingState(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void PushAxisAlignedClip(CD2D1DCRenderTargetCcw* pThis, D2D_RECT_F* arg1, D2D1_ANTIALIAS_MODE arg2) => (*pThis).PushAxisAlignedClip(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void PopAxisAlignedClip(CD2D1DCRenderTargetCcw* pThis) => (*pThis).PopAxisAlignedClip();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void Clear(CD2D1DCRenderTargetCcw* pThis, DXGI_RGBA* arg1) => (*pThis).Clear(arg1);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void BeginDraw(CD2D1DCRenderTargetCcw* pThis) => (*pThis).BeginDraw();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int EndDraw(CD2D1DCRenderTargetCcw* pThis, ulong* arg1, ulong* arg2) => (int)(*pThis).EndDraw(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static D2D1_PIXEL_FORMAT GetPixelFormat(CD2D1DCRenderTargetCcw* pThis) => (*pThis).GetPixelFormat();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void SetDpi(CD2D1DCRenderTargetCcw* pThis, float arg1, float arg2) => (*pThis).SetDpi(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static void GetDpi(CD2D1DCRenderTargetCcw* pThis, float* arg1, float* arg2) => (*pThis).GetDpi(arg1, arg2);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static D2D_SIZE_F GetSize(CD2D1DCRenderTargetCcw* pThis) => (*pThis).GetSize();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static D2D_SIZE_U GetPixelSize(CD2D1DCRenderTargetCcw* pThis) => (*pThis).GetPixelSize();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint GetMaximumBitmapSize(CD2D1DCRenderTargetCcw* pThis) => (*pThis).GetMaximumBitmapSize();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int IsSupported(CD2D1DCRenderTargetCcw* pThis, D2D1_RENDER_TARGET_PROPERTIES* arg1) => (int)(*pThis).IsSupported(arg1);

    /// <summary>
    /// BindDC is the one ID2D1DCRenderTarget method beyond ID2D1RenderTarget. Its device context
    /// handle and rectangle pointer go to the instance BindDC, and the HRESULT comes back as int.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int BindDC(CD2D1DCRenderTargetCcw* pThis, HDC arg1, RECT* arg2) => (int)(*pThis).BindDC(arg1, arg2);

    /// <summary>
    /// The increment is atomic, so AddRef calls from several threads never lose a count. The int
    /// result is cast to uint for the COM return.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalAddRef() => (uint)Interlocked.Increment(ref generatedFields.refCount);

    /// <summary>
    /// Example: with a count of 2, one release returns 1 and leaves the wrapper alive. The next
    /// release returns 0 and runs FinalRelease on the releasing thread before it returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public uint InternalRelease()
    {
        // Interlocked.Decrement gives each caller its own resulting value, so only one thread can
        // see exactly 0 and teardown happens once.
        int refCount = Interlocked.Decrement(ref generatedFields.refCount);

        if (refCount == 0)
        {
            this.FinalRelease();
        }

        // The result is returned from the local copy, not from the field, because after
        // FinalRelease the wrapper's fields must not be read.
        return (uint)refCount;
    }

    /// <summary>
    /// The internal IUnknown has its own vtable slot inside the struct, so native calls through it
    /// pass a pointer to that slot rather than to the start of the struct. Each of these entries
    /// first shifts that pointer back to the struct.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static int InternalQueryInterface(CD2D1DCRenderTargetCcw* pInternalIUnknownThis, Guid* riid, void** ppvObject) => (int)GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalQueryInterface(riid, ppvObject);

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalAddRef(CD2D1DCRenderTargetCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalAddRef();

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvMemberFunction) })]
    private static uint InternalRelease(CD2D1DCRenderTargetCcw* pInternalIUnknownThis) => GetThisFromInternalIUnknownThis(pInternalIUnknownThis)->InternalRelease();

    /// <summary>
    /// Measures how many bytes vtblInternalIUnknown sits from the start of the struct, using a
    /// local instance explicitly set to default. Dividing by sizeof(byte) divides by 1, so the
    /// result is the byte offset itself.
    /// </summary>
    [SkipLocalsInit]
    private static long GetOffsetOfVtblInternalIUnknown()
    {
        CD2D1DCRenderTargetCcw thiz = default;
        return ((byte*)&thiz.generatedFields.vtblInternalIUnknown - (byte*)&thiz) / sizeof(byte);
    }

    /// <summary>
    /// Example: if vtblInternalIUnknown sits 8 bytes in, a native pointer equal to the struct's
    /// address plus 8 comes back as the struct's address. The arithmetic is done on byte pointers
    /// so the offset counts bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static CD2D1DCRenderTargetCcw* GetThisFromInternalIUnknownThis(CD2D1DCRenderTargetCcw* pInternalIUnknownThis) => (CD2D1DCRenderTargetCcw*)((byte*)pInternalIUnknownThis - offsetof_vtblInternalIUnknown);

    /// <summary>
    /// These shared tables are built once per process, and Initialize copies their pointers into
    /// each instance.
    /// </summary>
    private static readonly ID2D1DCRenderTarget.Vtbl<CD2D1DCRenderTargetCcw>* vtblStatic = CreateVtbl();
    private static readonly IUnknown.Vtbl<CD2D1DCRenderTargetCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
    /// <summary>
    /// Cached because GetThisFromInternalIUnknownThis runs on every internal IUnknown call, while
    /// the offset cannot change at runtime.
    /// </summary>
    private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

    /// <summary>
    /// Field order here is part of the binary contract. vtbl must come first so a pointer to the
    /// struct is a valid ID2D1DCRenderTarget pointer, and vtblInternalIUnknown is a second
    /// interface pointer in the same memory, found by the cached offset.
    /// </summary>
    private struct GeneratedFields
    {
        public ID2D1DCRenderTarget.Vtbl<CD2D1DCRenderTargetCcw>* vtbl;
        public IUnknown.Vtbl<CD2D1DCRenderTargetCcw>* vtblInternalIUnknown;

        /// <summary>
        /// Set by Initialize to either the aggregating outer object or this wrapper's own internal
        /// IUnknown, and cleared by FinalRelease. The public QueryInterface, AddRef and Release all
        /// dereference it.
        /// </summary>
        public IUnknown* pUnkOuter;
        /// <summary>
        /// Rented from GCHandlePool in Initialize and returned by ref in FinalRelease; GetObject
        /// reads the target through it.
        /// </summary>
        public GCHandleT<IDCDeviceContext> objectHandle;
        /// <summary>
        /// Chosen by the creator in Initialize; only when it is true does FinalRelease call Dispose
        /// on the managed object.
        /// </summary>
        public bool disposeObject;
        /// <summary>
        /// Kept as int so Interlocked can update it. It counts only the internal references, apart
        /// from any count an outer object keeps when the wrapper is aggregated.
        /// </summary>
        public int refCount;
    }
}
