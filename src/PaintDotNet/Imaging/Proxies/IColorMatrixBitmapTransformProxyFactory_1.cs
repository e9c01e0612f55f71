/*
 * Proxies an IColorMatrixBitmapTransform<TPixelIn, TPixelOut> so that its matrix, source and
 * bitmap members are reached through a wrapper. CreateProxy casts the IObjectRef to the
 * two-pixel-type interface and constructs the proxy, which stores it as InnerRef. Each member
 * calls VerifyNotDisposed and then returns or invokes the matching member of the wrapped object.
 * Source exists twice, once typed by TPixelIn and once through the non-generic interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IColorMatrixBitmapTransformProxyFactory<TPixelIn, TPixelOut> :
        ObjectRefProxyFactory
        where TPixelIn : unmanaged, INaturalPixelInfo
        where TPixelOut : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // Both type arguments must match the wrapped object's interface, and a mismatch in
            // either one makes the cast throw InvalidCastException.
            return new IColorMatrixBitmapTransformProxy<TPixelIn, TPixelOut>(
                (IColorMatrixBitmapTransform<TPixelIn, TPixelOut>)objectRef,
                proxyOptions);
        }
    }

    internal sealed class IColorMatrixBitmapTransformProxy<TPixelIn, TPixelOut> :
        ObjectRefProxy<IColorMatrixBitmapTransform<TPixelIn, TPixelOut>>,
        IColorMatrixBitmapTransform<TPixelIn, TPixelOut>
        where TPixelIn : unmanaged, INaturalPixelInfo
        where TPixelOut : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IColorMatrixBitmapTransformProxy(
            IColorMatrixBitmapTransform<TPixelIn, TPixelOut> objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the incoming object after the base constructor has stored it, so an object
            // that fails the check is rejected at construction and not on first use.
            objectRef.VerifyNotDisposed();
        }
        #region Interface Implementation - IColorMatrixBitmapTransform

        #region Property Gets

        public Rendering.Matrix4x4Float Matrix
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The matrix is returned as the wrapped object reports it. The proxy does not
                // cache it, so each read goes through the check again.
                return InnerRef.Matrix;
            }
        }

        #endregion
        #endregion

        #region Interface Implementation - IBitmapSourceTransform<TPixelIn>

        #region Property Gets

        /// <summary>
        /// Returns the input side typed by TPixelIn. The explicit non-generic Source below serves
        /// callers that hold only IBitmapSourceTransform.
        /// </summary>
        public IBitmapSource<TPixelIn> Source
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

        #region Interface Implementation - IBitmapSourceTransform

        #region Property Gets

        IBitmapSource IBitmapSourceTransform.Source
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Casting InnerRef picks the non-generic interface's member, which the typed
                // Source above would otherwise hide.
                return ((IBitmapSourceTransform)this.InnerRef).Source;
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
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in Rendering.RectInt32? srcRect)
        {
            VerifyNotDisposed();
            // The buffer pointer, stride, size and optional rectangle are forwarded unchanged, and
            // any validation is left to the wrapped object.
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
            // Routes the interface call through the public method, so both paths share one check
            // and one forward.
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
