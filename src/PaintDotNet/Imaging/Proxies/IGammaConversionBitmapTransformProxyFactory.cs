/*
 * Proxies a non-generic IGammaConversionBitmapTransform, exposing its gamma and color-profile
 * settings, its source, its ICC color members and its bitmap members. CreateProxy casts the
 * IObjectRef and builds the proxy, which keeps the object as InnerRef. Each member calls
 * VerifyNotDisposed and then delegates. Two properties named ColorProfile exist, a public one for
 * the transform interface and an explicit one for IIccBitmapSource, and each reads the matching
 * member of the wrapped object.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IGammaConversionBitmapTransformProxyFactory :
        ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException if objectRef does not implement the non-generic
            // transform interface.
            return new IGammaConversionBitmapTransformProxy(
                (IGammaConversionBitmapTransform)objectRef,
                proxyOptions);
        }
    }

    internal sealed class IGammaConversionBitmapTransformProxy :
        ObjectRefProxy<IGammaConversionBitmapTransform>,
        IGammaConversionBitmapTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGammaConversionBitmapTransformProxy(
            IGammaConversionBitmapTransform objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The wrapped object is checked once here, and every member repeats the check through
            // the proxy's own VerifyNotDisposed.
            objectRef.VerifyNotDisposed();
        }
        #region Interface Implementation - IGammaConversionBitmapTransform

        #region Property Gets

        public IColorProfile ColorProfile
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // This is the transform interface's profile. The explicit
                // IIccBitmapSource.ColorProfile below is separate, and the wrapped object may
                // implement it differently.
                return this.InnerRef.ColorProfile;
            }
        }

        public IColorProfile SourceColorProfile
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // This is read independently of ColorProfile, so the proxy neither relates nor
                // compares the two profiles.
                return this.InnerRef.SourceColorProfile;
            }
        }

        public bool SwizzleInputRgbToBgr
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Both swizzle flags are reported as the wrapped object holds them, and the proxy
                // does not act on either one.
                return this.InnerRef.SwizzleInputRgbToBgr;
            }
        }

        public bool SwizzleOutputBgrToRgb
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.SwizzleOutputBgrToRgb;
            }
        }

        #endregion
        #endregion

        #region Interface Implementation - IBitmapSourceTransform

        #region Property Gets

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

        #region Interface Implementation - IIccBitmapSource

        #region Property Gets

        public IColorContext ColorContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The color context is returned from the wrapped object without being wrapped.
                return InnerRef.ColorContext;
            }
        }

        IColorProfile IIccBitmapSource.ColorProfile
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The cast selects IIccBitmapSource's member, which the public ColorProfile would
                // otherwise shadow.
                return ((IIccBitmapSource)this.InnerRef).ColorProfile;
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
            // The wrapped object copies the pixels using the caller's buffer, stride, size and
            // optional rectangle, and the proxy does no checking of them.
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
            // Shares the public method's check and forward.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            // Returns the wrapped object's palette unwrapped.
            return InnerRef.GetPalette();
        }

        #endregion

        #endregion
    }
}
