/*
 * Wraps a native DirectWrite paint reader that walks the paint-element tree of a color glyph. A
 * caller first selects a glyph with SetCurrentGlyph, which returns the root element, its bounds
 * and its attributes. The caller then navigates with MoveToFirstChild, MoveToNextSibling and
 * MoveToParent, all relative to that glyph, and reads gradient stops and stop colors into
 * caller-owned spans. The text color and palette setters configure the native reader. Native
 * structs are reinterpreted as managed ones by bit copy or pointer cast, so the managed types must
 * share the native layouts, which the static constructor checks by size for gradient stops.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using static System.Runtime.InteropServices.CallingConvention;
using static TerraFX.Interop.DirectX.DirectX;
using static TerraFX.Interop.Windows.IID;
using static TerraFX.Interop.Windows.Windows;
using HRESULT = System.Int32;
using BOOL = System.Boolean;

using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
namespace PaintDotNet.DirectWrite;
/// <inheritdoc/>
[ComObjectRefImpl<IDWritePaintReader>]
internal class DWritePaintReader
    : ComObjectRef,
        IPaintReader
{
    /// <summary>
    /// This runs once per type before first use. GetGradientStops hands a GradientStop buffer to
    /// native code as D2D1_GRADIENT_STOP, so a size mismatch would make native code write past or
    /// short of the span; only the sizes are compared, not the field layouts.
    /// </summary>
    static unsafe DWritePaintReader()
    {
        Validate.IsTrue(sizeof(GradientStop) == sizeof(D2D1_GRADIENT_STOP), "sizeof(GradientStop) == sizeof(D2D1_GRADIENT_STOP)");
    }

    /// <summary>
    /// Initializes a <see cref="DWritePaintReader"/> instance that wraps the specified unmanaged <see cref="IDWritePaintReader"/> value.
    /// </summary>
    public unsafe DWritePaintReader(IDWritePaintReader* pObject) : base(pObject)
    {
    }
    /// <inheritdoc/>
    public unsafe (PaintElement element, RectFloat paintBounds, PaintAttributes paintAttributes) SetCurrentGlyph(
        int glyphIndex)
    {
        // The index is rejected before the uint cast, which would otherwise turn -1 into
        // 4294967295.
        ArgumentOutOfRangeException.ThrowIfNegative(glyphIndex);
        using var self = AcquireSelfHandle();
        DWRITE_PAINT_ELEMENT element;
        D2D_RECT_F paintBounds;
        DWRITE_PAINT_ATTRIBUTES paintAttributes;
        // The size of the element struct is passed so the native side knows how many bytes of
        // element it may fill.
        self.pDWritePaintReader->SetCurrentGlyph(
                (uint)glyphIndex,
                &element,
                (uint)sizeof(DWRITE_PAINT_ELEMENT),
                &paintBounds,
                &paintAttributes)
            .ThrowOnError();
        // Unsafe.BitCast copies the bits unchanged and requires both types to be the same size.
        // The bounds are rebuilt from their four edges in left, top, right, bottom order, and the
        // attributes are cast by numeric value.
        return (
            Unsafe.BitCast<DWRITE_PAINT_ELEMENT, PaintElement>(element),
            RectFloat.FromEdges(
                paintBounds.left,
                paintBounds.top,
                paintBounds.right,
                paintBounds.bottom),
            (PaintAttributes)paintAttributes);
    }

    /// <inheritdoc/>
    public unsafe void SetTextColor(ColorRgba128Float textColor)
    {
        using var self = AcquireSelfHandle();
        // The address of the parameter copy is reinterpreted as DXGI_RGBA, treating
        // ColorRgba128Float as four floats in the same order.
        self.pDWritePaintReader->SetTextColor((DXGI_RGBA*)&textColor).ThrowOnError();
    }
    /// <inheritdoc/>
    public unsafe void SetColorPaletteIndex(int colorPaletteIndex)
    {
        // A negative palette index is rejected before the cast to uint.
        ArgumentOutOfRangeException.ThrowIfNegative(colorPaletteIndex);
        using var self = AcquireSelfHandle();
        self.pDWritePaintReader->SetColorPaletteIndex((uint)colorPaletteIndex).ThrowOnError();
    }
    /// <inheritdoc/>
    public unsafe void SetCustomColorPalette(ReadOnlySpan<ColorRgba128Float> paletteEntries)
    {
        using var self = AcquireSelfHandle();
        // For an empty span the pinned pointer is null, and the count passed is 0.
        fixed (ColorRgba128Float* pPaletteEntries = &paletteEntries.GetPinnableReference())
        {
            self.pDWritePaintReader->SetCustomColorPalette(
                (DXGI_RGBA*)pPaletteEntries,
                checked((uint)paletteEntries.Length)).ThrowOnError();
        }
    }
    /// <inheritdoc/>
    public unsafe PaintElement MoveToFirstChild()
    {
        using var self = AcquireSelfHandle();
        DWRITE_PAINT_ELEMENT element;
        self.pDWritePaintReader->MoveToFirstChild(&element, (uint)sizeof(DWRITE_PAINT_ELEMENT))
            .ThrowOnError();
        // The element returned is the child the reader now points at; a failing native result
        // surfaces through ThrowOnError instead.
        return Unsafe.BitCast<DWRITE_PAINT_ELEMENT, PaintElement>(element);
    }
    /// <inheritdoc/>
    public unsafe PaintElement MoveToNextSibling()
    {
        using var self = AcquireSelfHandle();
        DWRITE_PAINT_ELEMENT element;
        self.pDWritePaintReader->MoveToNextSibling(&element, (uint)sizeof(DWRITE_PAINT_ELEMENT))
            .ThrowOnError();
        return Unsafe.BitCast<DWRITE_PAINT_ELEMENT, PaintElement>(element);
    }
    /// <inheritdoc/>
    public unsafe void MoveToParent()
    {
        using var self = AcquireSelfHandle();
        // No element is returned, so a caller needing the parent's data must have kept it from an
        // earlier read.
        self.pDWritePaintReader->MoveToParent().ThrowOnError();
    }
    /// <inheritdoc/>
    public unsafe void GetGradientStops(
        int firstGradientStopIndex,
        Span<GradientStop> gradientStops)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(firstGradientStopIndex);
        using var self = AcquireSelfHandle();
        // The span's length is the stop count, so exactly gradientStops.Length stops are requested
        // starting at firstGradientStopIndex.
        fixed (GradientStop* pGradientStops = &gradientStops.GetPinnableReference())
        {
            self.pDWritePaintReader->GetGradientStops(
                (uint)firstGradientStopIndex,
                checked((uint)gradientStops.Length),
                (D2D1_GRADIENT_STOP*)pGradientStops).ThrowOnError();
        }
    }
    /// <inheritdoc/>
    public unsafe void GetGradientStopColors(
        int firstGradientStopIndex,
        Span<PaintColor> gradientStopColors)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(firstGradientStopIndex);
        using var self = AcquireSelfHandle();
        fixed (PaintColor* pGradientStopColors = &gradientStopColors.GetPinnableReference())
        {
            // PaintColor is passed to native code as DWRITE_PAINT_COLOR, so the native side writes
            // gradientStopColors.Length entries straight into the caller's span.
            self.pDWritePaintReader->GetGradientStopColors(
                (uint)firstGradientStopIndex,
                checked((uint)gradientStopColors.Length),
                (DWRITE_PAINT_COLOR*)pGradientStopColors).ThrowOnError();
        }
    }

    /// <summary>
    /// This follows the same pattern as the other wrappers: dispose the handle only after the last
    /// native call.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DWritePaintReader self;

        public unsafe IDWritePaintReader* pDWritePaintReader
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDWritePaintReader*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DWritePaintReader self)
        {
            // This throws if the reader is disposed before any native call can run.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }

    internal static unsafe DWritePaintReader Create(IDWritePaintReader* pObject)
    {
        return new DWritePaintReader(pObject);
    }

    /// <summary>
    /// The ComPtr releases the queried reference when its scope ends; null means the object has no
    /// paint-reader interface.
    /// </summary>
    internal static unsafe DWritePaintReader? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDWritePaintReader> pObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWritePaintReader>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWritePaintReader* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DWritePaintReaderProxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// This queries like TryCreate but returns a proxy over innerRef, or null.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDWritePaintReader> pObject = default;
        return pUnknown->QueryInterface(__uuidof<IDWritePaintReader>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
