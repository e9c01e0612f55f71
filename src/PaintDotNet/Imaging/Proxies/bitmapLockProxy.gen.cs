/*
 * Wraps a non-generic bitmap lock and passes through the buffer pointer, byte size, stride, pixel
 * format and size that the inner lock reports. BitmapLockProxyFactory casts an IObjectRef to
 * IBitmapLock and builds the proxy with the given options. Every property then reads from InnerRef
 * on each access, with nothing cached here.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class BitmapLockProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
       IObjectRef objectRef,
       ObjectRefProxyOptions proxyOptions
    )
    {
        // An object that does not implement IBitmapLock fails this cast with InvalidCastException,
        // so no proxy is built.
        return new BitmapLockProxy(
            (IBitmapLock)objectRef,
            proxyOptions
        );
    }
}

public class BitmapLockProxy
    : ObjectRefProxy<IBitmapLock>
    , IBitmapLock
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapLockProxy(
          IBitmapLock objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// The pointer is handed out exactly as the inner lock gives it; the proxy neither pins nor
    /// checks it.
    /// </summary>
    public unsafe void* Buffer { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Buffer; }

    public uint BufferSize { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.BufferSize; }

    public int BufferStride { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.BufferStride; }

    public PixelFormat PixelFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelFormat; }

    public SizeInt32 Size { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Size; }
}
