/*
 * Wraps canvas objects (color contexts, device bitmap pools, layer overlays and a document
 * renderer) in proxies that sit between callers and the real object. Each proxy keeps the wrapped
 * object as InnerRef through its ObjectRefProxy base. Every member first calls the proxy's own
 * VerifyNotDisposed and then forwards the call or property read to InnerRef, returning its result
 * unchanged. Constructors run the target's VerifyNotDisposed before any member can be used. The
 * factory classes turn an untyped IObjectRef into the matching proxy by casting it to the expected
 * interface, so the object must implement that interface or the cast throws InvalidCastException.
 */
using System;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Canvas;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PaintDotNet.ObjectModel;
namespace PaintDotNet.Canvas.Proxies;
/// <summary>
/// Wraps a color context, forwarding its color space, device color context, advanced-color flag,
/// cloning and color translation. The proxy adds no state of its own beyond what ObjectRefProxy
/// holds.
/// </summary>
sealed class ICanvasColorContextProxy
    : ObjectRefProxy<ICanvasColorContext>,
    ICanvasColorContext
{
    /// <summary>
    /// The inlining hint lets the JIT fold these one-line forwarders into their callers, so the
    /// proxy costs little beyond its disposal check.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICanvasColorContextProxy(ICanvasColorContext objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The check runs on the incoming object, not on the proxy, so the wrapped object's own
        // disposed state is tested once here at construction. After that, members call only the
        // proxy's VerifyNotDisposed.
        objectRef.VerifyNotDisposed();
    }
    public DeviceColorSpace ColorSpace
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The check runs before InnerRef is touched. The same order, check then forward, holds
            // for every member below.
            VerifyNotDisposed();
            var retVal = InnerRef.ColorSpace;
            return retVal;
        }
    }
    public IDeviceColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.ColorContext;
            return retVal;
        }
    }
    public bool IsAdvancedColorEnabled
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.IsAdvancedColorEnabled;
            return retVal;
        }
    }
    /// <summary>
    /// The clone the inner context makes for the given device context is handed back as is. It is
    /// not wrapped in a new proxy, so the caller holds the inner result directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICanvasColorContext Clone(IDeviceContext deviceContext)
    {
        VerifyNotDisposed();
        var retVal = InnerRef.Clone(deviceContext);
        return retVal;
    }
    /// <summary>
    /// This is one of four overloads chosen at compile time by the argument's static type: sRGB or
    /// linear, each with or without alpha. The alpha forms return the four-channel
    /// ColorRgba128Float (4 × 32-bit floats = 128 bits). The others return the three-channel
    /// ColorRgb96Float (3 × 32 = 96 bits).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgb96Float TranslateColor(SrgbColor color)
    {
        VerifyNotDisposed();
        var retVal = InnerRef.TranslateColor(color);
        return retVal;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba128Float TranslateColor(SrgbColorA color)
    {
        VerifyNotDisposed();
        var retVal = InnerRef.TranslateColor(color);
        return retVal;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgb96Float TranslateColor(LinearColor color)
    {
        VerifyNotDisposed();
        var retVal = InnerRef.TranslateColor(color);
        return retVal;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba128Float TranslateColor(LinearColorA color)
    {
        VerifyNotDisposed();
        var retVal = InnerRef.TranslateColor(color);
        return retVal;
    }
}
/// <summary>
/// Builds a pool proxy from an object known only as IObjectRef. The cast requires that object to
/// implement IDeviceBitmapPool.
/// </summary>
sealed class IDeviceBitmapPoolProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDeviceBitmapPoolProxy((IDeviceBitmapPool)objectRef, proxyOptions);
    }
}
/// <summary>
/// Forwards pool operations to the wrapped pool. The proxy keeps no record of which bitmaps were
/// handed out, so Allocate, Return, Clear and WasAllocatedBy are all answered by the inner object.
/// </summary>
sealed class IDeviceBitmapPoolProxy
    : ObjectRefProxy<IDeviceBitmapPool>,
    IDeviceBitmapPool
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmapPoolProxy(IDeviceBitmapPool objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
    public IDeviceContext DeviceContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.DeviceContext;
            return retVal;
        }
    }
    /// <summary>
    /// Both the source bitmap and the allocate mode pass through unchanged. The returned device
    /// bitmap comes straight from the inner pool and is not wrapped.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDeviceBitmap Allocate(IBitmap source, DeviceBitmapAllocateMode sizeMode)
    {
        VerifyNotDisposed();
        var retVal = InnerRef.Allocate(source, sizeMode);
        return retVal;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear()
    {
        VerifyNotDisposed();
        InnerRef.Clear();
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Return(IDeviceBitmap bitmap)
    {
        VerifyNotDisposed();
        InnerRef.Return(bitmap);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool WasAllocatedBy(IDeviceBitmap bitmap)
    {
        VerifyNotDisposed();
        var retVal = InnerRef.WasAllocatedBy(bitmap);
        return retVal;
    }
}
/// <summary>
/// Same pattern as the other factories. The cast to IDocumentBitmapLayerOverlay fails for any other
/// kind of object.
/// </summary>
sealed class IDocumentBitmapLayerOverlayProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDocumentBitmapLayerOverlayProxy((IDocumentBitmapLayerOverlay)objectRef, proxyOptions);
    }
}
/// <summary>
/// Implements IDocumentBitmapLayerOverlay and the interfaces it inherits. Where two interfaces
/// declare a member with the same name, the proxy adds an explicit implementation that casts
/// InnerRef to that interface, so each call reaches the matching inner member.
/// </summary>
sealed class IDocumentBitmapLayerOverlayProxy
    : ObjectRefProxy<IDocumentBitmapLayerOverlay>,
    IDocumentBitmapLayerOverlay
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDocumentBitmapLayerOverlayProxy(IDocumentBitmapLayerOverlay objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
    /// <summary>
    /// The public Layer is typed as BitmapLayer. Callers that go through IDocumentLayerOverlay get
    /// the explicit Layer below instead.
    /// </summary>
    public BitmapLayer Layer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Layer;
            return retVal;
        }
    }
    public PaintDotNet.Rendering.RectInt32 AffectedBounds
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.AffectedBounds;
            return retVal;
        }
    }
    public IColorProfile? ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.ColorProfile;
            return retVal;
        }
    }
    /// <summary>
    /// InnerRef is cast to IDocumentLayerOverlay so the inner object's own implementation of that
    /// interface's Layer is used. That implementation can differ from its BitmapLayer-typed Layer
    /// if the inner type implements it explicitly.
    /// </summary>
    global::PaintDotNet.Layer global::PaintDotNet.Canvas.IDocumentLayerOverlay.Layer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = ((IDocumentLayerOverlay)InnerRef).Layer;
            return retVal;
        }
    }
    public IColorContext? ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.ColorContext;
            return retVal;
        }
    }
    /// <summary>
    /// This explicit IIccBitmapSource.ColorProfile is kept apart from the public ColorProfile
    /// above. The cast sends it to the inner object's IIccBitmapSource member, so the two getters
    /// return whatever the inner type gives for each.
    /// </summary>
    IColorProfile? IIccBitmapSource.ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = ((IIccBitmapSource)InnerRef).ColorProfile;
            return retVal;
        }
    }
    public global::PaintDotNet.Imaging.PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.PixelFormat;
            return retVal;
        }
    }
    public PaintDotNet.Rendering.Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Resolution;
            return retVal;
        }
    }
    public PaintDotNet.Rendering.SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Size;
            return retVal;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        VerifyNotDisposed();
        var retVal = InnerRef.GetPalette();
        return retVal;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in global::System.Nullable<PaintDotNet.Rendering.RectInt32> srcRect)
    {
        VerifyNotDisposed();
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
    /// <summary>
    /// The proxy holds no cancellation flag of its own. Cancel only forwards, and
    /// IsCancellationRequested reports what the inner object reports.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Cancel()
    {
        VerifyNotDisposed();
        InnerRef.Cancel();
    }
    public bool IsCancellationRequested
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Casting to ICancellationToken lets the property resolve even if the inner type
            // implements it explicitly rather than as a public member.
            var retVal = ((ICancellationToken)InnerRef).IsCancellationRequested;
            return retVal;
        }
    }
}
/// <summary>
/// Casts to the non-generic IDocumentLayerOverlay. The typed variant further down needs its own
/// factory closed over a pixel type.
/// </summary>
sealed class IDocumentLayerOverlayProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDocumentLayerOverlayProxy((IDocumentLayerOverlay)objectRef, proxyOptions);
    }
}
/// <summary>
/// Does the same forwarding as the bitmap overlay proxy, but Layer here is the general Layer type,
/// so no second explicit Layer is needed.
/// </summary>
sealed class IDocumentLayerOverlayProxy
    : ObjectRefProxy<IDocumentLayerOverlay>,
    IDocumentLayerOverlay
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDocumentLayerOverlayProxy(IDocumentLayerOverlay objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The target must pass its disposal check before the proxy is built. The proxy's own check
        // then guards each member.
        objectRef.VerifyNotDisposed();
    }
    public PaintDotNet.Rendering.RectInt32 AffectedBounds
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.AffectedBounds;
            return retVal;
        }
    }
    public IColorProfile? ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.ColorProfile;
            return retVal;
        }
    }
    public global::PaintDotNet.Layer Layer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Layer;
            return retVal;
        }
    }
    public IColorContext? ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.ColorContext;
            return retVal;
        }
    }
    /// <summary>
    /// Kept separate from the public ColorProfile so the call reaches the inner object's
    /// IIccBitmapSource member even if that is an explicit implementation.
    /// </summary>
    IColorProfile? IIccBitmapSource.ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = ((IIccBitmapSource)InnerRef).ColorProfile;
            return retVal;
        }
    }
    public global::PaintDotNet.Imaging.PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.PixelFormat;
            return retVal;
        }
    }
    public PaintDotNet.Rendering.Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Resolution;
            return retVal;
        }
    }
    public PaintDotNet.Rendering.SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Size;
            return retVal;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        VerifyNotDisposed();
        var retVal = InnerRef.GetPalette();
        return retVal;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in global::System.Nullable<PaintDotNet.Rendering.RectInt32> srcRect)
    {
        VerifyNotDisposed();
        // Arguments pass through exactly as given, including a null srcRect, so how a null
        // rectangle is read is decided by the inner object.
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Cancel()
    {
        VerifyNotDisposed();
        InnerRef.Cancel();
    }
    public bool IsCancellationRequested
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = ((ICancellationToken)InnerRef).IsCancellationRequested;
            return retVal;
        }
    }
}
/// <summary>
/// The TPixel constraint repeats the overlay interface's own constraint. A factory closed over one
/// pixel type only wraps overlays of that same type, and an overlay of another TPixel fails the
/// cast.
/// </summary>
sealed class IDocumentLayerOverlayProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDocumentLayerOverlayProxy<TPixel>((IDocumentLayerOverlay<TPixel>)objectRef, proxyOptions);
    }
}
/// <summary>
/// Its members match the non-generic overlay proxy. TPixel appears only in the wrapped interface
/// type, so no code here depends on the pixel layout.
/// </summary>
sealed class IDocumentLayerOverlayProxy<TPixel>
    : ObjectRefProxy<IDocumentLayerOverlay<TPixel>>,
    IDocumentLayerOverlay<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDocumentLayerOverlayProxy(IDocumentLayerOverlay<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
    public PaintDotNet.Rendering.RectInt32 AffectedBounds
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.AffectedBounds;
            return retVal;
        }
    }
    public IColorProfile? ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.ColorProfile;
            return retVal;
        }
    }
    /// <summary>
    /// The unqualified Layer resolves to the type Layer imported from the PaintDotNet namespace,
    /// the same type the non-generic proxy names with a global:: prefix.
    /// </summary>
    public Layer Layer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Layer;
            return retVal;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Cancel()
    {
        VerifyNotDisposed();
        InnerRef.Cancel();
    }
    public bool IsCancellationRequested
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Cast for the same reason as in the other overlay proxies: it reaches an explicitly
            // implemented cancellation member on the inner object.
            var retVal = ((ICancellationToken)InnerRef).IsCancellationRequested;
            return retVal;
        }
    }
    public IColorContext? ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.ColorContext;
            return retVal;
        }
    }
    IColorProfile? IIccBitmapSource.ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = ((IIccBitmapSource)InnerRef).ColorProfile;
            return retVal;
        }
    }
    public global::PaintDotNet.Imaging.PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.PixelFormat;
            return retVal;
        }
    }
    public PaintDotNet.Rendering.Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Resolution;
            return retVal;
        }
    }
    public PaintDotNet.Rendering.SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Size;
            return retVal;
        }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        VerifyNotDisposed();
        var retVal = InnerRef.GetPalette();
        return retVal;
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in global::System.Nullable<PaintDotNet.Rendering.RectInt32> srcRect)
    {
        VerifyNotDisposed();
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}
/// <summary>
/// Casts the object to IDocumentRenderer. Any other object makes the cast throw before a proxy is
/// made.
/// </summary>
sealed class IDocumentRendererProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDocumentRendererProxy((IDocumentRenderer)objectRef, proxyOptions);
    }
}
/// <summary>
/// Exposes the renderer as a bitmap source (pixel format, resolution, size, palette and pixel copy)
/// plus GetSnapshot. Each member forwards to the inner renderer after the disposal check.
/// </summary>
sealed class IDocumentRendererProxy
    : ObjectRefProxy<IDocumentRenderer>,
    IDocumentRenderer
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDocumentRendererProxy(IDocumentRenderer objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
    /// <summary>
    /// The snapshot is a 128-bit float RGBA ICC bitmap source returned without wrapping. The
    /// proxy's disposal check therefore does not cover later use of the snapshot object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IIccBitmapSource<ColorRgba128Float> GetSnapshot()
    {
        VerifyNotDisposed();
        var retVal = InnerRef.GetSnapshot();
        return retVal;
    }
    public global::PaintDotNet.Imaging.PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.PixelFormat;
            return retVal;
        }
    }
    public PaintDotNet.Rendering.Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Resolution;
            return retVal;
        }
    }
    public PaintDotNet.Rendering.SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            var retVal = InnerRef.Size;
            return retVal;
        }
    }
    /// <summary>
    /// The proxy adds nothing to the copy beyond the disposal check. Stride, buffer size and
    /// rectangle are interpreted by the inner renderer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in global::System.Nullable<PaintDotNet.Rendering.RectInt32> srcRect)
    {
        VerifyNotDisposed();
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        VerifyNotDisposed();
        var retVal = InnerRef.GetPalette();
        return retVal;
    }
}
/// <summary>
/// Builds the selection-mask proxy the same way as the other factories. The object must implement
/// ISelectionMaskBitmaps for the cast to succeed.
/// </summary>
sealed class ISelectionMaskBitmapsProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ISelectionMaskBitmapsProxy((ISelectionMaskBitmaps)objectRef, proxyOptions);
    }
}
