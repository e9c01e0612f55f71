/*
 * Wraps a native DirectWrite font face for the IFontFace interface, so managed code can read its
 * metrics, color palettes, glyph outlines, rendering-mode advice and glyph images. Every member
 * first opens a SelfHandle. Its constructor throws if the wrapper was disposed, its pointer is
 * borrowed without a reference count, and its Dispose keeps the wrapper reachable until the native
 * call has returned. Managed sinks and rendering parameters are turned into native COM pointers
 * held in ComPtr locals, which release them on exit, and native failure codes become exceptions
 * through ThrowOnError. The static Create and CreateProxy factories build a wrapper or a proxy
 * directly; the Try forms query the interface first and return null when the query fails.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite;

/// <summary>
/// Wraps a native IDWriteFontFace5. Nothing is cached, so each call reaches the native object.
/// The oldest face version the IFontFace factory accepts, and the base of DWriteFontFace6.
/// </summary>
[ComObjectRefImpl<IDWriteFontFace5>]
internal unsafe class DWriteFontFace5
    : ComObjectRef,
      IFontFace
{
    /// <summary>
    /// The pointer is handed to the ComObjectRef base as an IUnknown pointer; the typed pointer is
    /// recovered later by casting in SelfHandle.
    /// </summary>
    public DWriteFontFace5(IDWriteFontFace5* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// The design metrics of the face, in font design units.
    /// </summary>
    public FontMetrics Metrics
    {
        get
        {
            using var self = AcquireSelfHandle();
            DWRITE_FONT_METRICS result;
            // GetMetrics writes the whole struct and has no failure code, so nothing is checked
            // before the reinterpretation below.
            self.pDWriteFontFace5->GetMetrics(&result);
            // FontMetrics has the same fields, in the same order, as DWRITE_FONT_METRICS.
            return Unsafe.As<DWRITE_FONT_METRICS, FontMetrics>(ref result);
        }
    }

    public bool IsColorFont
    {
        get
        {
            using var self = AcquireSelfHandle();
            return self.pDWriteFontFace5->IsColorFont();
        }
    }

    /// <summary>
    /// IDWriteFontFace2::GetColorPaletteCount, called through its vtable slot.
    /// </summary>
    public int ColorPaletteCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            var pObject = self.pDWriteFontFace5;
            // The native count is unsigned and is cast to int. A count above int.MaxValue would
            // come back negative.
            return (int)((delegate* unmanaged[MemberFunction]<IDWriteFontFace5*, uint>)(pObject->lpVtbl[31]))(pObject);
        }
    }

    /// <summary>
    /// IDWriteFontFace2::GetPaletteEntryCount, called through its vtable slot.
    /// </summary>
    public int PaletteEntryCount
    {
        get
        {
            using var self = AcquireSelfHandle();
            var pObject = self.pDWriteFontFace5;
            return (int)((delegate* unmanaged[MemberFunction]<IDWriteFontFace5*, uint>)(pObject->lpVtbl[32]))(pObject);
        }
    }

    /// <summary>
    /// The family names of the face; a new reference on each call, owned by the caller.
    /// </summary>
    public ILocalizedStrings FamilyNames
    {
        get
        {
            using var self = AcquireSelfHandle();
            using ComPtr<IDWriteLocalizedStrings> spNames = default;
            // spNames receives the new native strings object. Being a using local, it releases
            // that reference when the getter returns, after CreateRef has built the managed
            // object.
            self.pDWriteFontFace5->GetFamilyNames(spNames.GetAddressOf()).ThrowOnError();
            return ComObjectRef.CreateRef<ILocalizedStrings>(spNames).NotNull();
        }
    }

    /// <summary>
    /// Empty advances or offsets are passed as null, so the native call uses the default
    /// advances and no offsets.
    /// </summary>
    public void GetGlyphRunOutline(
        float emSize,
        ReadOnlySpan<ushort> glyphIndices,
        ReadOnlySpan<float> glyphAdvances,
        ReadOnlySpan<GlyphOffset> glyphOffsets,
        bool isSideways,
        bool isRightToLeft,
        ISimplifiedGeometrySink geometrySink)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<ID2D1SimplifiedGeometrySink> spSink = default;
        // The managed sink is converted to a native ID2D1SimplifiedGeometrySink pointer, which
        // spSink releases on exit; a failed conversion throws before any glyph work starts.
        ComObject.GetIUnknown(geometrySink, spSink.GetAddressOf()).ThrowOnError();

        fixed (ushort* pGlyphIndices = glyphIndices)
        fixed (float* pGlyphAdvances = glyphAdvances)
        fixed (GlyphOffset* pGlyphOffsets = glyphOffsets)
        {
            // The glyph count for all three arrays comes from glyphIndices.Length alone. A
            // non-empty glyphAdvances or glyphOffsets must therefore hold at least that many
            // elements, because the native call reads that many from each. For example, 5 indices
            // with 3 advances would read past the advances.
            self.pDWriteFontFace5->GetGlyphRunOutline(
                emSize,
                pGlyphIndices,
                glyphAdvances.IsEmpty ? null : pGlyphAdvances,
                glyphOffsets.IsEmpty ? null : (DWRITE_GLYPH_OFFSET*)pGlyphOffsets,
                (uint)glyphIndices.Length,
                isSideways,
                isRightToLeft,
                spSink.Get()).ThrowOnError();
        }
    }

    public TextRenderingMode GetRecommendedRenderingMode(
        float emSize,
        float pixelsPerDip,
        TextMeasuringMode measuringMode,
        ITextRenderingParameters? renderingParameters)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteRenderingParams> spParams = default;
        // renderingParameters is optional here; whatever native pointer results is passed as is in
        // the call below.
        ComObject.GetIUnknown(renderingParameters, spParams.GetAddressOf()).ThrowOnError();

        DWRITE_RENDERING_MODE renderingMode;
        // measuringMode is cast straight to the native enum, so the values of TextMeasuringMode
        // must match DWRITE_MEASURING_MODE one for one.
        self.pDWriteFontFace5->GetRecommendedRenderingMode(
            emSize,
            pixelsPerDip,
            (DWRITE_MEASURING_MODE)measuringMode,
            spParams.Get(),
            &renderingMode).ThrowOnError();

        // DWRITE_RENDERING_MODE and DWRITE_RENDERING_MODE1 share their values up to OUTLINE.
        return (TextRenderingMode)renderingMode;
    }

    public TextRenderingMode GetRecommendedRenderingMode(
        float emSize,
        Vector2Float dpi,
        in Matrix3x2Float? transform,
        bool isSideways,
        OutlineThreshold outlineThreshold,
        TextMeasuringMode measuringMode,
        ITextRenderingParameters? renderingParameters)
    {
        using var self = AcquireSelfHandle();

        using ComPtr<IDWriteRenderingParams> spParams = default;
        ComObject.GetIUnknown(renderingParameters, spParams.GetAddressOf()).ThrowOnError();

        // Matrix3x2Float has the layout of DWRITE_MATRIX (m11, m12, m21, m22, dx, dy).
        Matrix3x2Float transformValue = transform.GetValueOrDefault();
        DWRITE_RENDERING_MODE1 renderingMode;
        DWRITE_GRID_FIT_MODE gridFitMode;
        // dpi.X and dpi.Y are passed as separate horizontal and vertical DPI. The outline
        // threshold and measuring mode are cast straight to their native enums.
        self.pDWriteFontFace5->GetRecommendedRenderingMode(
            emSize,
            dpi.X,
            dpi.Y,
            transform.HasValue ? (DWRITE_MATRIX*)&transformValue : null,
            isSideways,
            (DWRITE_OUTLINE_THRESHOLD)outlineThreshold,
            (DWRITE_MEASURING_MODE)measuringMode,
            spParams.Get(),
            &renderingMode,
            &gridFitMode).ThrowOnError();

        // DWRITE_RENDERING_MODE1 is cast directly, so TextRenderingMode must hold the same numeric
        // values, including those beyond OUTLINE.
        return (TextRenderingMode)renderingMode;
    }

    public void GetPaletteEntries(int colorPaletteIndex, int firstEntryIndex, Span<ColorRgba128Float> paletteEntries)
    {
        using var self = AcquireSelfHandle();

        // ColorRgba128Float has the layout of DXGI_RGBA (r, g, b, a as floats).
        fixed (ColorRgba128Float* pEntries = paletteEntries)
        {
            // Reads paletteEntries.Length entries starting at firstEntryIndex, in palette
            // colorPaletteIndex. Negative indices are not checked here and wrap when cast to uint;
            // for example, -1 becomes 4294967295.
            self.pDWriteFontFace5->GetPaletteEntries(
                (uint)colorPaletteIndex,
                (uint)firstEntryIndex,
                (uint)paletteEntries.Length,
                (DXGI_RGBA*)pEntries).ThrowOnError();
        }
    }

    public GlyphImageFormats GetGlyphImageFormats()
    {
        using var self = AcquireSelfHandle();
        // The native flag set is cast unchanged, so GlyphImageFormats must use the same bit values
        // as DWRITE_GLYPH_IMAGE_FORMATS.
        return (GlyphImageFormats)self.pDWriteFontFace5->GetGlyphImageFormats();
    }

    public GlyphImageFormats GetGlyphImageFormats(ushort glyphId, uint pixelsPerEmFirst, uint pixelsPerEmLast)
    {
        using var self = AcquireSelfHandle();
        DWRITE_GLYPH_IMAGE_FORMATS formats;
        // The formats returned are those present for glyphId across the pixels-per-em range from
        // pixelsPerEmFirst to pixelsPerEmLast.
        self.pDWriteFontFace5->GetGlyphImageFormats(glyphId, pixelsPerEmFirst, pixelsPerEmLast, &formats).ThrowOnError();
        return (GlyphImageFormats)formats;
    }

    /// <summary>
    /// The native context is kept in the result; ReleaseGlyphImageData gives it back.
    /// </summary>
    public GlyphImageData GetGlyphImageData(ushort glyphId, uint pixelsPerEm, GlyphImageFormats glyphImageFormat)
    {
        using var self = AcquireSelfHandle();
        DWRITE_GLYPH_IMAGE_DATA data;
        // context starts as null so that the value stored in the result is defined even when the
        // native call leaves it untouched before failing.
        void* context = null;
        self.pDWriteFontFace5->GetGlyphImageData(
            glyphId,
            pixelsPerEm,
            (DWRITE_GLYPH_IMAGE_FORMATS)glyphImageFormat,
            &data,
            &context).ThrowOnError();

        // Only the address and size of the image bytes are copied; the bytes themselves stay in
        // native memory. The caller must finish with them before passing this result to
        // ReleaseGlyphImageData.
        return new GlyphImageData(
            (nint)data.imageData,
            (int)data.imageDataSize,
            (int)data.uniqueDataId,
            (int)data.pixelsPerEm,
            new SizeInt32((int)data.pixelSize.width, (int)data.pixelSize.height),
            new Point2Int32(data.horizontalLeftOrigin.x, data.horizontalLeftOrigin.y),
            new Point2Int32(data.horizontalRightOrigin.x, data.horizontalRightOrigin.y),
            new Point2Int32(data.verticalTopOrigin.x, data.verticalTopOrigin.y),
            new Point2Int32(data.verticalBottomOrigin.x, data.verticalBottomOrigin.y),
            (nint)context);
    }

    public void ReleaseGlyphImageData(in GlyphImageData glyphImageData)
    {
        using var self = AcquireSelfHandle();
        // Hands back the context that GetGlyphImageData stored. A result that has already been
        // released should not be passed again.
        self.pDWriteFontFace5->ReleaseGlyphImageData((void*)glyphImageData.Context);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        // Creating the handle runs the disposal check, so every member that starts with this call
        // throws on a disposed wrapper before touching the pointer.
        return new SelfHandle(this);
    }

    internal static DWriteFontFace5 Create(IDWriteFontFace5* pObject)
    {
        return new DWriteFontFace5(pObject);
    }

    /// <summary>
    /// Returns null when the interface is not supported.
    /// </summary>
    internal static DWriteFontFace5? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWriteFontFace5> spObject = default;
        // spObject releases the reference added by QueryInterface when the method returns, on
        // either branch. A failed query yields null rather than an exception.
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFace5>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? Create(spObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteFontFace5* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWriteFontFace5Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWriteFontFace5> spObject = default;
        // Same query-then-build pattern as TryCreate, but the result wraps innerRef in a proxy
        // over the queried pointer.
        return pUnknown->QueryInterface(__uuidof<IDWriteFontFace5>(), (void**)spObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// The pointer is borrowed without AddRef. It is valid only while this handle keeps the wrapper
    /// alive and undisposed.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        /// <summary>
        /// The wrapper whose native pointer is lent out; holding it here is what GC.KeepAlive in
        /// Dispose protects.
        /// </summary>
        private readonly DWriteFontFace5 self;

        public IDWriteFontFace5* pDWriteFontFace5
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWriteFontFace5*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWriteFontFace5 self)
        {
            // Runs before the field is set, so a disposed wrapper throws and no handle is ever
            // produced for it.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until this point, so it cannot be collected, and its
            // native object released, while a native call is still using the borrowed pointer.
            GC.KeepAlive(this.self);
        }
    }
}
