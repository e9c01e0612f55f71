/*
 * Casts an object ref to the non-generic color matrix transform and wraps it in a proxy that
 * forwards the matrix, source and bitmap members to InnerRef. Construction first checks that the
 * inner transform is not disposed. After that, every member checks this proxy's own disposal
 * before it forwards. Nothing is cached, so each read reflects the inner transform's current
 * state.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// Non-generic counterpart of the generic color matrix factory; it casts to the non-generic
    /// interface only.
    /// </summary>
    internal sealed class IColorMatrixBitmapTransformProxyFactory :
        ObjectRefProxyFactory
    {
        /// <summary>
        /// Each call builds a new proxy. The factory holds no fields, so one instance can serve any
        /// number of refs.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // A ref that is not an IColorMatrixBitmapTransform makes this cast throw.
            return new IColorMatrixBitmapTransformProxy(
                (IColorMatrixBitmapTransform)objectRef,
                proxyOptions);
        }
    }

    /// <summary>
    /// Forwards the matrix, source and bitmap members of the inner transform; each member checks
    /// disposal on this proxy before it forwards.
    /// </summary>
    internal sealed class IColorMatrixBitmapTransformProxy :
        ObjectRefProxy<IColorMatrixBitmapTransform>,
        IColorMatrixBitmapTransform
    {
        /// <summary>
        /// proxyOptions goes only to the base constructor; this class never reads it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorMatrixBitmapTransformProxy(
            IColorMatrixBitmapTransform objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Fails at construction if the wrapped transform is already disposed.
            objectRef.VerifyNotDisposed();
        }
        #region Interface Implementation - IColorMatrixBitmapTransform

        #region Property Gets

        /// <summary>
        /// Read from the inner transform on each access; the proxy keeps no copy of its own.
        /// </summary>
        public Rendering.Matrix4x4Float Matrix
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // This check runs on the proxy, so a disposed proxy fails here even while the
                // inner transform is still alive.
                VerifyNotDisposed();
                return this.InnerRef.Matrix;
            }
        }

        #endregion
        #endregion

        #region Interface Implementation - IBitmapSourceTransform

        #region Property Gets

        /// <summary>
        /// Only the non-generic Source exists here, so no explicit implementation is needed, unlike
        /// in the generic proxies.
        /// </summary>
        public IBitmapSource Source
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Source;
            }
        }

        #endregion

        #endregion

        #region Interface Implementation - IBitmapSource

        #region Property Gets

        /// <summary>
        /// PixelFormat, Resolution and Size all forward straight to InnerRef; the proxy applies no
        /// conversion of its own.
        /// </summary>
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
        /// pBuffer, bufferStride and bufferSize reach the inner source unchanged, and so does
        /// srcRect, including null. The proxy adds no bounds checks, so the buffer must meet
        /// whatever the inner CopyPixels requires.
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

        /// <summary>
        /// Routes through the public method so the disposed check is not skipped.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in Rendering.RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        /// <summary>
        /// The palette object comes from the inner transform as is; the proxy does not wrap it.
        /// </summary>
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
