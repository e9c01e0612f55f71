/*
 * Wraps a bitmap of TPixel pixels so that every read, write, lock and palette call first checks
 * that the proxy is not disposed and then forwards to the wrapped bitmap. Lock and Resolution
 * exist on several interfaces, so each is implemented twice. The public members serve
 * IBitmap<TPixel>. The explicit ones cast the wrapped bitmap to IBitmap or IBitmapSource and call
 * through that view.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// Represents a proxy factory for creating
    /// <see cref="IBitmapProxy{TPixel}">IBitmapProxy&lt;TPixel&gt;</see> proxies.
    /// </summary>
    internal sealed class IBitmapProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if objectRef is not an IBitmap<TPixel> for this
            // same TPixel.
            return new IBitmapProxy<TPixel>((IBitmap<TPixel>)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Represents an image as a rectangular grid of pixels.
    /// </summary>
    internal sealed class IBitmapProxy<TPixel>
        : ObjectRefProxy<IBitmap<TPixel>>, IBitmap<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapProxy(IBitmap<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped bitmap once before the proxy exists. Later members check the
            // proxy's own state instead.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            VerifyNotDisposed();
            // The returned lock is the wrapped bitmap's own object; it is not wrapped in a proxy
            // here.
            return InnerRef.Lock(rect, lockOptions);
        }

        /// <inheritdoc/>
        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The setter writes to the wrapped bitmap, so both Resolution getters, which read
                // from that same object, see whatever it stores.
                InnerRef.Resolution = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            VerifyNotDisposed();
            // Callers holding this object as a plain IBitmap land here. The cast selects the
            // wrapped bitmap's own non-generic Lock rather than its generic one.
            return ((IBitmap)InnerRef).Lock(rect, lockOptions);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPalette(IPalette palette)
        {
            VerifyNotDisposed();
            // Checks disposal before handing the palette to the wrapped bitmap.
            InnerRef.SetPalette(palette);
        }

        /// <inheritdoc />
        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        /// <inheritdoc />
        Vector2Double IBitmapSource.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // IBitmapSource exposes Resolution as read-only, so this explicit getter covers
                // that view while the public property adds the setter.
                return ((IBitmapSource)InnerRef).Resolution;
            }
        }

        /// <inheritdoc />
        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            VerifyNotDisposed();
            // srcRect keeps its nullability and is passed by readonly reference; the buffer
            // arguments go through unchanged.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            // The palette comes back as the wrapped bitmap returns it, without a proxy around it.
            return InnerRef.GetPalette();
        }
    }
}
