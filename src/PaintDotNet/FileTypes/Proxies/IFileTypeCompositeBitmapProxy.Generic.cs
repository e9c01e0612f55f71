/*
 * Wraps an IFileTypeCompositeBitmap<TPixel> in a proxy that exposes the same interface and
 * forwards each member to the wrapped object, InnerRef. The factory builds the proxy from an
 * untyped IObjectRef and a set of proxy options. Every forwarding member calls VerifyNotDisposed
 * on the proxy before it reaches the inner bitmap. Results such as locks, palettes and color
 * profiles are returned exactly as the inner object gives them.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeCompositeBitmapProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel: unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Casts the untyped reference to IFileTypeCompositeBitmap&lt;TPixel&gt;; a reference of
        /// any other type makes the cast throw InvalidCastException before a proxy is built.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IFileTypeCompositeBitmapProxy<TPixel>((IFileTypeCompositeBitmap<TPixel>)objectRef, proxyOptions);
    }

    internal sealed class IFileTypeCompositeBitmapProxy<TPixel> 
        : ObjectRefProxy<IFileTypeCompositeBitmap<TPixel>>
        , IFileTypeCompositeBitmap<TPixel>
        where TPixel: unmanaged, INaturalPixelInfo
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public IFileTypeCompositeBitmapProxy(IFileTypeCompositeBitmap<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object itself after the base constructor has run, so the inner
            // bitmap goes through VerifyNotDisposed at construction and not only later on the
            // proxy.
            objectRef.VerifyNotDisposed();
        }

        public IColorProfile ColorProfile
        {
            [MethodImpl (MethodImplOptions.AggressiveInlining)]
            get { this.VerifyNotDisposed(); return InnerRef.ColorProfile; }
        }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapLock<TPixel> Lock() { this.VerifyNotDisposed(); return InnerRef.Lock(); }
        public IColorContext? ColorContext { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.ColorContext; } }
        /// <summary>
        /// Casts InnerRef to IFileTypeBitmapSource so the call reaches the inner object's
        /// implementation for that interface, which need not be the same as its public
        /// ColorProfile.
        /// </summary>
        IColorProfile IFileTypeBitmapSource.ColorProfile { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return ((IFileTypeBitmapSource)this.InnerRef).ColorProfile; } }

        /// <summary>
        /// Obsolete with error set to true: C# code that names this member on the proxy type does
        /// not compile, while calls made through IBitmapSource go to the explicit implementation
        /// below.
        /// </summary>
        [Obsolete ("", true)]
        public Vector2Double Resolution { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.Resolution; } }

        [Obsolete ("", true)]
        public IPalette? GetPalette() { this.VerifyNotDisposed(); return InnerRef.GetPalette(); }

        /// <summary>
        /// Serves callers that hold only IFileTypeBitmapSource, and forwards through that same
        /// interface on InnerRef instead of using the typed Lock above.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        IFileTypeBitmapLock IFileTypeBitmapSource.Lock() { this.VerifyNotDisposed(); return ((IFileTypeBitmapSource)this.InnerRef).Lock(); }

        [Obsolete ("", true)]
        void IInternalImpl.InternalImplementationOnly() { this.VerifyNotDisposed(); ((IInternalImpl)this.InnerRef).InternalImplementationOnly(); }

        public PixelFormat PixelFormat { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.PixelFormat; } }
        Vector2Double IBitmapSource.Resolution { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return ((IBitmapSource)this.InnerRef).Resolution; } }
        public SizeInt32 Size { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.Size; } }

        /// <summary>
        /// The explicit and public CopyPixels forward identical arguments; a null srcRect is passed
        /// on unchanged for the inner bitmap to interpret.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, Int32 bufferStride, UInt32 bufferSize, in RectInt32? srcRect)
        { this.VerifyNotDisposed(); InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect); }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        IPalette? IBitmapSource.GetPalette() { this.VerifyNotDisposed(); return ((IBitmapSource)this.InnerRef).GetPalette(); }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, Int32 bufferStride, UInt32 bufferSize, in RectInt32? srcRect)
        { this.VerifyNotDisposed(); InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect); }
    }
}
