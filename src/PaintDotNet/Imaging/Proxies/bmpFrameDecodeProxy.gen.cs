/*
 * Wraps a decoded bitmap frame and passes through its color contexts, metadata reader, thumbnail,
 * pixel format, resolution, size, palette and pixel copies from the inner frame.
 * BitmapFrameDecodeProxyFactory casts an IObjectRef to IBitmapFrameDecode and builds the proxy.
 * Each member forwards to InnerRef when called.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class BitmapFrameDecodeProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
       IObjectRef objectRef,
       ObjectRefProxyOptions proxyOptions
    )
    {
        // An object that is not an IBitmapFrameDecode throws InvalidCastException here.
        return new BitmapFrameDecodeProxy(
            (IBitmapFrameDecode)objectRef,
            proxyOptions
        );
    }
}

public class BitmapFrameDecodeProxy
    : ObjectRefProxy<IBitmapFrameDecode>
    , IBitmapFrameDecode
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapFrameDecodeProxy(
          IBitmapFrameDecode objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// ColorContexts, Metadata and Thumbnail return the inner frame's objects directly. Nothing
    /// here wraps them, so callers hold the inner references themselves.
    /// </summary>
    public IReadOnlyList<IColorContext> ColorContexts { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ColorContexts; }

    public IMetadataQueryReader Metadata { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Metadata; }

    public IBitmapSource Thumbnail { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Thumbnail; }

    public PixelFormat PixelFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelFormat; }

    public Vector2Double Resolution { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Resolution; }

    public SizeInt32 Size { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Size; }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette CopyPalette() => InnerRef.CopyPalette(
    );

    /// <summary>
    /// The buffer arguments and optional rectangle pass through untouched. Size and stride checks,
    /// and the meaning of a null srcRect, belong to the inner frame.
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
