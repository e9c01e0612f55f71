/*
 * Wraps a native WIC palette. It can be filled from a predefined type, a custom color list, a
 * bitmap or another palette, and it can be queried for its colors and traits. The four Initialize
 * methods replace the native contents and then clear a cached color list. Colors fills that cache
 * on first read, while the other properties query the native palette on every access. All native
 * access goes through SelfHandle, which rejects disposed wrappers and keeps the wrapper alive
 * during the call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

#pragma warning disable CA1416 // handles supported OSes

[ComObjectRefImpl<IWICPalette>]
internal class WICPalette
    : ComObjectRef,
      IPalette
{
    /// <summary>
    /// Null means the colors have not been read yet, or have gone stale after an Initialize call.
    /// It is cleared only after a native initialize succeeds, so a failed initialize keeps the old
    /// cache.
    /// </summary>
    private IReadOnlyList<ColorBgra32>? colors;

    public unsafe WICPalette(IWICPalette* pObject)
        : base((IUnknown*)pObject)
    {
    }

    /// <summary>
    /// The managed palette type is cast directly, so its numeric value reaches WIC unchanged.
    /// </summary>
    public unsafe void InitializePredefined(
        BitmapPaletteType paletteType,
        bool addTransparentColor)
    {
        using SelfHandle h = AcquireSelfHandle();

        h.pWICPalette->InitializePredefined((WICBitmapPaletteType)paletteType, addTransparentColor).ThrowOnError();

        colors = null;
    }

    /// <summary>
    /// The parameter shadows the field, so the cache is reset through this.colors. An empty span
    /// pins as a null pointer with a count of 0.
    /// </summary>
    public unsafe void InitializeCustom(ReadOnlySpan<ColorBgra32> colors)
    {
        using SelfHandle h = AcquireSelfHandle();

        fixed (ColorBgra32* pColors = &colors.GetPinnableReference())
        {
            // Each ColorBgra32 is passed as one uint entry, and the count is the span's length.
            h.pWICPalette->InitializeCustom((uint*)pColors, (uint)colors.Length).ThrowOnError();
        }

        this.colors = null;
    }

    /// <summary>
    /// The managed bitmap is converted to a native IWICBitmapSource, and colorCount is cast to uint
    /// without a range check.
    /// </summary>
    public unsafe void InitializeFromBitmap(
        IBitmapSource bitmap,
        int colorCount,
        bool addTransparentColor)
    {
        using SelfHandle h = AcquireSelfHandle();

        // Declared before the try so the finally releases the bitmap reference whether the
        // conversion or the native call fails.
        ComPtr<IWICBitmapSource> comBitmap = default;
        try
        {
            ComObject.GetIUnknown<IWICBitmapSource>(bitmap, &comBitmap).ThrowOnError();

            using var errorTunnel = new ExceptionTunnel();

            HRESULT hr = h.pWICPalette->InitializeFromBitmap(
                comBitmap.Get(),
                (uint)colorCount,
                addTransparentColor);

            errorTunnel.ThrowOnError(hr);

            // The cache is cleared only after the native call has succeeded.
            this.colors = null;
        }
        finally
        {
            comBitmap.Dispose();
        }
    }

    /// <summary>
    /// Copies another palette's contents. The source must convert to a native IWICPalette, or the
    /// conversion throws.
    /// </summary>
    public unsafe void InitializeFromPalette(IPalette palette)
    {
        using SelfHandle h = AcquireSelfHandle();

        ComPtr<IWICPalette> comPalette = default;
        try
        {
            ComObject.GetIUnknown<IWICPalette>(palette, &comPalette).ThrowOnError();

            using var errorTunnel = new ExceptionTunnel();

            HRESULT hr = h.pWICPalette->InitializeFromPalette(comPalette.Get());
            errorTunnel.ThrowOnError(hr);

            this.colors = null;
        }
        finally
        {
            comPalette.Dispose();
        }
    }

    /// <summary>
    /// The first read asks for the count and then fetches the entries. Later reads return the same
    /// cached array until an Initialize call clears it.
    /// </summary>
    public unsafe IReadOnlyList<ColorBgra32> Colors
    {
        get
        {
            using SelfHandle h = AcquireSelfHandle();

            if (this.colors is null)
            {
                uint colorCountU;
                h.pWICPalette->GetColorCount(&colorCountU).ThrowOnError();

                // A count of 0 gives an empty collection, and GetColors is not called.
                if (colorCountU == 0)
                {
                    this.colors = [];
                }
                else
                {
                    // For example, a count of 16 allocates 16 entries, pins them, and asks
                    // GetColors for 16, expecting 16 back.
                    ColorBgra32[] colorsArr = new ColorBgra32[colorCountU];
                    fixed (ColorBgra32* pColors = colorsArr)
                    {
                        uint colorCountU2;
                        h.pWICPalette->GetColors(colorCountU, (uint*)pColors, &colorCountU2).ThrowOnError();
                        // A count mismatch throws and leaves the cache null, so the next read
                        // tries again.
                        if (colorCountU != colorCountU2)
                        {
                            throw new InternalErrorException();
                        }

                        this.colors = colorsArr;
                    }
                }
            }

            return this.colors;
        }
    }

    /// <summary>
    /// Read from the native palette on every access and cast back to the managed enum; it is not
    /// cached.
    /// </summary>
    public unsafe BitmapPaletteType PaletteType
    {
        get
        {
            using SelfHandle h = AcquireSelfHandle();

            WICBitmapPaletteType paletteType;
            h.pWICPalette->GetType(&paletteType).ThrowOnError();

            return (BitmapPaletteType)paletteType;
        }
    }

    /// <summary>
    /// The native BOOL is converted implicitly to bool on return; this is read on every access.
    /// </summary>
    public unsafe bool HasAlpha
    {
        get
        {
            using SelfHandle h = AcquireSelfHandle();

            BOOL hasAlphaB;
            h.pWICPalette->HasAlpha(&hasAlphaB).ThrowOnError();

            return hasAlphaB;
        }
    }

    public unsafe bool IsBlackWhite
    {
        get
        {
            using SelfHandle h = AcquireSelfHandle();

            BOOL isBlackWhiteB;
            h.pWICPalette->IsBlackWhite(&isBlackWhiteB).ThrowOnError();

            return isBlackWhiteB;
        }
    }

    public unsafe bool IsGrayscale
    {
        get
        {
            using SelfHandle h = AcquireSelfHandle();

            BOOL isGrayscaleB;
            h.pWICPalette->IsGrayscale(&isGrayscaleB).ThrowOnError();

            return isGrayscaleB;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe WICPalette Create(IWICPalette* pObject) => new(pObject);

    internal static unsafe WICPalette? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICPalette> pPalette = default;

        HRESULT hr = pUnknown->QueryInterface(
            __uuidof<IWICPalette>(),
            (void**)pPalette.GetAddressOf());

        return
            hr.SUCCEEDED
            ? Create(pPalette.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICPalette* pObject,
        ObjectRefProxyOptions proxyOptions) =>
        new Proxies.WICPaletteProxy(innerRef, pObject, proxyOptions);

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICPalette> pPalette = default;

        HRESULT hr = pUnknown->QueryInterface(
            __uuidof<IWICPalette>(),
            (void**)pPalette.GetAddressOf());

        return
            hr.SUCCEEDED
            ? CreateProxy(innerRef, pPalette.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICPalette self;

        public unsafe IWICPalette* pWICPalette
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICPalette*)this.self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICPalette self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(this.self);
    }
}
