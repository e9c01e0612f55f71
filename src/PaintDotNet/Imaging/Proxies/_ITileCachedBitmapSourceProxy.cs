/*
 * Lets the proxy machinery wrap tile-cached bitmap sources. The factory casts an IObjectRef to
 * ITileCachedBitmapSource<TPixel> and builds a proxy. The proxy checks its own disposal on each
 * member and forwards to InnerRef, returning tile handles and palettes exactly as the inner object
 * supplies them.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class ITileCachedBitmapSourceProxyFactory<TPixel>
        : ObjectRefProxyFactory where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // A reference of another type makes this cast throw InvalidCastException, so no proxy
            // is created.
            return new ITileCachedBitmapSourceProxy<TPixel>((ITileCachedBitmapSource<TPixel>)objectRef, proxyOptions);
        }
    }

    internal sealed class ITileCachedBitmapSourceProxy<TPixel>
        : ObjectRefProxy<ITileCachedBitmapSource<TPixel>>, ITileCachedBitmapSource<TPixel> where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ITileCachedBitmapSourceProxy(ITileCachedBitmapSource<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The inner object is checked at construction as well as on each later call.
            objectRef.VerifyNotDisposed();
        }

        public int TileEdgeLog2
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.TileEdgeLog2;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public RefHandle<ILockedBitmap<TPixel>> GetTileHandle(int tileColumn, int tileRow)
        {
            VerifyNotDisposed();
            // The handle comes from the inner source without extra reference handling and is owned
            // by the caller.
            return InnerRef.GetTileHandle(tileColumn, tileRow);
        }

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            VerifyNotDisposed();
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            return InnerRef.GetPalette();
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // Routes the explicit interface call through the public CopyPixels so the disposal
            // check and forwarding exist in one place.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
