/*
 * Wraps an IBitmapSourceTransform<TPixelSource> in a proxy that forwards each member to the
 * wrapped object. The factory's CreateProxy casts the incoming IObjectRef and builds the proxy.
 * The proxy keeps that object as InnerRef through its base class, and each member calls
 * VerifyNotDisposed before delegating. The explicit interface members route to the same InnerRef.
 */
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// The factory is generic over the pixel type, so each pixel format has its own factory whose
    /// cast and proxy type match that format.
    /// </summary>
    internal sealed class IBitmapSourceTransformProxyFactory<TPixelSource> :
        ObjectRefProxyFactory
        where TPixelSource : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement the interface
            // for this TPixelSource, so a factory used for the wrong pixel type fails here and not
            // later.
            return new IBitmapSourceTransformProxy<TPixelSource>(
                (IBitmapSourceTransform<TPixelSource>)objectRef,
                proxyOptions);
        }
    }

    internal sealed class IBitmapSourceTransformProxy<TPixelSource> :
        ObjectRefProxy<IBitmapSourceTransform<TPixelSource>>,
        IBitmapSourceTransform<TPixelSource>
        where TPixelSource : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSourceTransformProxy(
            IBitmapSourceTransform<TPixelSource> objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // This runs after the base constructor and checks the object being wrapped, not the
            // proxy, so wrapping an object that already fails the check stops in the constructor.
            objectRef.VerifyNotDisposed();
        }

        #region Interface Implementation - IBitmapSourceTransform

        #region Property Gets

        IBitmapSource IBitmapSourceTransform.Source
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The cast selects the non-generic interface's Source, so callers holding
                // IBitmapSourceTransform get the wrapped object's own implementation of that
                // member and not the typed Source below.
                return ((IBitmapSourceTransform)this.InnerRef).Source;
            }
        }

        public IBitmapSource<TPixelSource> Source
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.Source;
            }
        }

        #endregion
        #endregion

        #region Interface Implementation - IBitmapSource

        #region Property Gets

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
            }
        }

        public Rendering.Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Resolution;
            }
        }

        public Rendering.SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// The buffer, stride, size and nullable rectangle reach the wrapped object unchanged, and
        /// the proxy does no bounds or size checking of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in Rendering.RectInt32? srcRect)
        {
            VerifyNotDisposed();
            InnerRef.CopyPixels(
                pBuffer,
                bufferStride,
                bufferSize,
                in srcRect);
        }

        unsafe void IBitmapSource.CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in Rendering.RectInt32? srcRect)
        {
            // Forwards to the public overload, so the check and the delegation live in one place.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            return InnerRef.GetPalette();
        }

        #endregion

        #endregion
    }
}
