/*
 * Wraps a non-generic bitmap source so that format, resolution, size, palette and pixel copies all
 * come from the inner source. BitmapSourceProxyFactory casts an IObjectRef to IBitmapSource and
 * builds the proxy. Each member forwards straight to InnerRef, with no caching or checks in
 * between.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class BitmapSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
       IObjectRef objectRef,
       ObjectRefProxyOptions proxyOptions
    )
    {
        // A wrong object type surfaces here as InvalidCastException.
        return new BitmapSourceProxy(
            (IBitmapSource)objectRef,
            proxyOptions
        );
    }
}

public class BitmapSourceProxy
    : ObjectRefProxy<IBitmapSource>
    , IBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapSourceProxy(
          IBitmapSource objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    public PixelFormat PixelFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelFormat; }

    public Vector2Double Resolution { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Resolution; }

    public SizeInt32 Size { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Size; }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette CopyPalette() => InnerRef.CopyPalette(
    );

    /// <summary>
    /// Pointer, stride, byte size and the optional source rectangle reach the inner source
    /// unchanged, including a null srcRect. The proxy checks no bounds, so the buffer must meet
    /// whatever the inner CopyPixels demands.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyPixels(
          void* pBuffer,
          int bufferStride,
          uint bufferSize,
          RectInt32? srcRect
    ) => InnerRef.CopyPixels(
          pBuffer,
          bufferStride,
          bufferSize,
          srcRect
    );
}
