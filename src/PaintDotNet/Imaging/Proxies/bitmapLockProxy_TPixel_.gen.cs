/*
 * Wraps a bitmap lock typed by pixel and passes through its buffer pointer, size, stride, pixel
 * format and dimensions from the inner lock. BitmapLockProxyFactory<TPixel> casts an IObjectRef to
 * IBitmapLock<TPixel> and builds the proxy around it. Each getter reads from InnerRef on every
 * call.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

/// <summary>
/// The TPixel constraint is repeated here because a type argument passed to
/// BitmapLockProxy&lt;TPixel&gt; must meet that class's own constraint.
/// </summary>
internal sealed class BitmapLockProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
       IObjectRef objectRef,
       ObjectRefProxyOptions proxyOptions
    )
    {
        // The object must implement IBitmapLock<TPixel> for this same TPixel. One that offers only
        // the non-generic IBitmapLock, or a different pixel type, fails the cast with
        // InvalidCastException.
        return new BitmapLockProxy<TPixel>(
            (IBitmapLock<TPixel>)objectRef,
            proxyOptions
        );
    }
}

public class BitmapLockProxy<TPixel>
    : ObjectRefProxy<IBitmapLock<TPixel>>
    , IBitmapLock<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapLockProxy(
          IBitmapLock<TPixel> objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    public unsafe void* Buffer { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Buffer; }

    public uint BufferSize { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.BufferSize; }

    public int BufferStride { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.BufferStride; }

    public PixelFormat PixelFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelFormat; }

    public SizeInt32 Size { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Size; }
}
