/*
 * Wraps a bitmap source typed by pixel and forwards format, resolution, size, palette copies and
 * pixel copies to the inner source. BitmapSourceProxyFactory<TPixel> casts an IObjectRef to
 * IBitmapSource<TPixel> and builds the proxy with the given options. Nothing is cached, so each
 * property read reaches InnerRef again.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class BitmapSourceProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
       IObjectRef objectRef,
       ObjectRefProxyOptions proxyOptions
    )
    {
        // The cast needs IBitmapSource<TPixel> with this exact TPixel. An object that implements
        // only the non-generic IBitmapSource throws InvalidCastException here.
        return new BitmapSourceProxy<TPixel>(
            (IBitmapSource<TPixel>)objectRef,
            proxyOptions
        );
    }
}

public class BitmapSourceProxy<TPixel>
    : ObjectRefProxy<IBitmapSource<TPixel>>
    , IBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapSourceProxy(
          IBitmapSource<TPixel> objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    public PixelFormat PixelFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelFormat; }

    public Vector2Double Resolution { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Resolution; }

    public SizeInt32 Size { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Size; }

    /// <summary>
    /// The palette object is whatever the inner source returns; the proxy does not wrap it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette CopyPalette() => InnerRef.CopyPalette(
    );

    /// <summary>
    /// All four arguments pass through unchanged. A null srcRect goes to the inner source as is,
    /// and that source alone decides what region it copies.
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
