/*
 * Wraps a bitmap source so that each property read and pixel copy first checks that the proxy is
 * not disposed and then forwards to the wrapped source. The file has two forms, a non-generic one
 * and a TPixel-typed one. Each factory casts an object reference to its interface and constructs
 * the matching proxy, and each constructor checks the wrapped source once. The two proxies have
 * the same members and differ only in the interface they wrap, so they stay parallel when either
 * one is changed.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// Represents a proxy factory for creating
    /// <see cref="IBitmapSource">IBitmapSource</see> proxies.
    /// </summary>
    internal sealed class IBitmapSourceProxyFactory
        : ObjectRefProxyFactory
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when objectRef is not an IBitmapSource.
            return new IBitmapSourceProxy((IBitmapSource)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Represents a source of bitmap image data.
    /// </summary>
    internal sealed class IBitmapSourceProxy
        : ObjectRefProxy<IBitmapSource>, IBitmapSource
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSourceProxy(IBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped source before the proxy is returned. Later calls check the
            // proxy's own state.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // No value is cached, so each read asks the wrapped source again.
                return InnerRef.PixelFormat;
            }
        }

        /// <inheritdoc/>
        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Read-only here: IBitmapSource offers no setter, unlike the bitmap proxy's
                // Resolution.
                return InnerRef.Resolution;
            }
        }

        /// <inheritdoc/>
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
            // The caller's buffer pointer, stride and size reach the wrapped source unchanged. The
            // nullable srcRect travels by readonly reference without a copy.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            // The palette object is returned as the wrapped source gives it, not wrapped in a
            // proxy.
            return InnerRef.GetPalette();
        }
    }

    /// <summary>
    /// Represents a proxy factory for creating
    /// <see cref="IBitmapSourceProxy{TPixel}">IBitmapSourceProxy&lt;TPixel&gt;</see> proxies.
    /// </summary>
    internal sealed class IBitmapSourceProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // Needs an IBitmapSource<TPixel> with the same TPixel as the factory; any other
            // reference makes the cast throw InvalidCastException.
            return new IBitmapSourceProxy<TPixel>((IBitmapSource<TPixel>)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Represents a source of bitmap image data.
    /// </summary>
    /// <inheritdoc cref="IBitmapSourceProxy"/>
    internal sealed class IBitmapSourceProxy<TPixel>
        : ObjectRefProxy<IBitmapSource<TPixel>>, IBitmapSource<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSourceProxy(IBitmapSource<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs the same construction-time check as the non-generic proxy, here on the typed
            // source.
            objectRef.VerifyNotDisposed();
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
        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }
        }

        /// <inheritdoc />
        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Like the other getters, this reads through to the wrapped source on every call.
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
            // Copies pixels in the same way as the non-generic proxy. TPixel does not change the
            // raw pointer, which stays void*, so the caller must size the buffer for the source's
            // pixel format.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            // Checks disposal before asking the wrapped source for its palette, which is returned
            // without a proxy.
            return InnerRef.GetPalette();
        }
    }
}
