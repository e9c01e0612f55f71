using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;
internal sealed class IPaletteProxy
    : ObjectRefProxy<IPalette>, IPalette
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPaletteProxy(IPalette objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public IReadOnlyList<ColorBgra32> Colors
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Colors;
        }
    }

    public bool HasAlpha
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.HasAlpha;
        }
    }

    public bool IsBlackWhite
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsBlackWhite;
        }
    }

    public bool IsGrayscale
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsGrayscale;
        }
    }

    public BitmapPaletteType PaletteType
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PaletteType;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeCustom(ReadOnlySpan<ColorBgra32> colors)
    {
        VerifyNotDisposed();
        InnerRef.InitializeCustom(colors);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeFromBitmap(IBitmapSource bitmap, int colorCount, bool addTransparentColor)
    {
        VerifyNotDisposed();
        InnerRef.InitializeFromBitmap(bitmap, colorCount, addTransparentColor);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializeFromPalette(IPalette palette)
    {
        VerifyNotDisposed();
        InnerRef.InitializeFromPalette(palette);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void InitializePredefined(BitmapPaletteType paletteType, bool addTransparentColor)
    {
        VerifyNotDisposed();
        InnerRef.InitializePredefined(paletteType, addTransparentColor);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
