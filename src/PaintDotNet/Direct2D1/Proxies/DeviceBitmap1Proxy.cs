/*
 * Provides DeviceBitmap1Proxy, which implements IDeviceBitmap1 by handing each property read and
 * method call to the InnerRef of its ObjectRefProxy base, and DeviceBitmap1ProxyFactory, which
 * turns an IObjectRef into such a proxy. The proxy holds no state, so size, pixel format, DPI and
 * mapping all come from the wrapped bitmap at the moment of the call.
 */
using PaintDotNet.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    // WARNING: AUTO-GENERATED CODE - DO NOT HAND-EDIT

    internal sealed class DeviceBitmap1ProxyFactory : ObjectRefProxyFactory
    {
        /// <summary>
        /// Casting to IDeviceBitmap1 means any other object type raises InvalidCastException here,
        /// at creation, rather than on a later member call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new DeviceBitmap1Proxy((IDeviceBitmap1)objectRef, proxyOptions);
    }

    public class DeviceBitmap1Proxy : ObjectRefProxy<IDeviceBitmap1>, IDeviceBitmap1
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DeviceBitmap1Proxy(IDeviceBitmap1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public BitmapOptions Options
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Options;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorContext GetColorContext()
        {
            return InnerRef.GetColorContext();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Dxgi.IDxgiSurface GetSurface()
        {
            return InnerRef.GetSurface();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Unmap()
        {
            InnerRef.Unmap();
        }

        /// <summary>
        /// The proxy does not record that a mapping is open; pairing UnsafeMap with a later Unmap
        /// is left to the caller and the wrapped bitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Rendering.UnsafeMappedRect UnsafeMap(BitmapMapOptions options)
        {
            return InnerRef.UnsafeMap(options);
        }

        public PaintDotNet.Rendering.Vector2Float Dpi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Dpi;
        }

        public DevicePixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelFormat;
        }

        public PaintDotNet.Rendering.SizeInt32 PixelSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelSize;
        }

        public PaintDotNet.Rendering.SizeFloat Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Size;
        }

        /// <summary>
        /// A null destPoint or srcRect is forwarded as null, which leaves its meaning to the
        /// wrapped bitmap.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromBitmap(PaintDotNet.Rendering.Point2Int32? destPoint, IDeviceBitmap bitmap, PaintDotNet.Rendering.RectInt32? srcRect)
        {
            InnerRef.CopyFromBitmap(destPoint, bitmap, srcRect);
        }

        /// <summary>
        /// The raw pointer and stride are passed through unchecked, so the caller must keep
        /// pSrcData valid for the whole region that dstRect selects, laid out with the given
        /// stride.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyFromMemory(PaintDotNet.Rendering.RectInt32? dstRect, void * pSrcData, int stride)
        {
            InnerRef.CopyFromMemory(dstRect, pSrcData, stride);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyFromRenderTarget(PaintDotNet.Rendering.Point2Int32? destPoint, IRenderTarget renderTarget, PaintDotNet.Rendering.RectInt32? srcRect)
        {
            InnerRef.CopyFromRenderTarget(destPoint, renderTarget, srcRect);
        }

        public IDirect2DFactory1 Factory 
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// As in the device proxies, this explicit member serves IFactoryProperty's
        /// IDirect2DFactory-typed Factory through a cast, alongside the public IDirect2DFactory1
        /// property.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
