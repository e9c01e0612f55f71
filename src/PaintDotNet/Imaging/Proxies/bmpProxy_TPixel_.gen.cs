/*
 * Wraps a pixel-typed bitmap and forwards locking, resolution get and set, palette setting,
 * format, size, palette copies and pixel copies to the inner bitmap. BitmapProxyFactory<TPixel>
 * casts an IObjectRef to IBitmap<TPixel> and builds the proxy. Some members also belong to the
 * non-generic IBitmap or IBitmapSource interfaces and are implemented explicitly. Those forward by
 * casting InnerRef to the matching interface, so each call reaches the same inner member that a
 * direct call on that interface would.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class BitmapProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
       IObjectRef objectRef,
       ObjectRefProxyOptions proxyOptions
    )
    {
        // The object must implement IBitmap<TPixel> for this TPixel, or InvalidCastException is
        // thrown.
        return new BitmapProxy<TPixel>(
            (IBitmap<TPixel>)objectRef,
            proxyOptions
        );
    }
}

public class BitmapProxy<TPixel>
    : ObjectRefProxy<IBitmap<TPixel>>
    , IBitmap<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapProxy(
          IBitmap<TPixel> objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// The lock returned is the inner bitmap's own and is not wrapped in a proxy here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapLock<TPixel> Lock(
          RectInt32 rect,
          BitmapLockOptions lockOptions
    ) => InnerRef.Lock(
          rect,
          lockOptions
    );

    /// <summary>
    /// Writes go straight to the inner bitmap. Later reads, through either Resolution member,
    /// return what the inner object then reports.
    /// </summary>
    public Vector2Double Resolution { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Resolution; [MethodImpl(MethodImplOptions.AggressiveInlining)] set => InnerRef.Resolution = value; }

    /// <summary>
    /// Reached only through an IBitmap-typed reference. Casting InnerRef to IBitmap selects the
    /// inner non-generic Lock rather than the typed overload.
    /// </summary>
    IBitmapLock IBitmap.Lock(
          RectInt32 rect,
          BitmapLockOptions lockOptions
    ) => ((IBitmap)InnerRef).Lock(
          rect,
          lockOptions
    );

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPalette(
          IPalette value
    ) => InnerRef.SetPalette(
          value
    );

    public PixelFormat PixelFormat { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.PixelFormat; }

    /// <summary>
    /// The getter-only IBitmapSource view also reads through a cast, so it reaches the inner
    /// object's IBitmapSource implementation.
    /// </summary>
    Vector2Double IBitmapSource.Resolution { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => ((IBitmapSource)InnerRef).Resolution; }

    public SizeInt32 Size { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Size; }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette CopyPalette() => InnerRef.CopyPalette(
    );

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
