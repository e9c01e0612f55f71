/*
 * Adapts an IObjectRef into a PaletteProxy, which exposes the IPalette members by reading each one
 * from InnerRef on every access.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class PaletteProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef is not an IPalette.
        return new PaletteProxy((IPalette)objectRef, proxyOptions);
    }
}

public class PaletteProxy
    : ObjectRefProxy<IPalette>,
      IPalette
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public PaletteProxy(IPalette objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// The list is returned exactly as the wrapped object hands it back, and the proxy keeps no
    /// copy of it.
    /// </summary>
    public IReadOnlyList<ColorBgra32> Colors { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Colors; }

    public bool HasAlpha { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.HasAlpha; }

    public bool IsBlackWhite { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.IsBlackWhite; }

    public bool IsGrayscale { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.IsGrayscale; }

    public BitmapPaletteType PaletteType { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PaletteType; }
}
