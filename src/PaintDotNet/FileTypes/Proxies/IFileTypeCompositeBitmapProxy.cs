/*
 * Wraps a non-generic IFileTypeCompositeBitmap in a proxy that forwards each interface member to
 * InnerRef. Members check the proxy with VerifyNotDisposed before forwarding, and CopyPixels
 * through IBitmapSource gets that check by calling the public overload. Locks, palettes and
 * profiles come back from the inner bitmap without extra wrapping.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeCompositeBitmapProxy 
        : ObjectRefProxy<IFileTypeCompositeBitmap>
        , IFileTypeCompositeBitmap
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public IFileTypeCompositeBitmapProxy(IFileTypeCompositeBitmap objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs VerifyNotDisposed on the wrapped bitmap once the base constructor has run, so
            // the check covers the inner object and not only the proxy.
            objectRef.VerifyNotDisposed();
        }

        public IColorProfile ColorProfile
        {
            [MethodImpl (MethodImplOptions.AggressiveInlining)]
            get { this.VerifyNotDisposed(); return this.InnerRef.ColorProfile; }
        }

        public IColorContext? ColorContext { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.ColorContext; } }
        IColorProfile IFileTypeBitmapSource.ColorProfile { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return ((IFileTypeBitmapSource)this.InnerRef).ColorProfile; } }

        /// <summary>
        /// Obsolete as an error, so direct C# use through the proxy type fails to compile;
        /// IBitmapSource callers reach the explicit Resolution further down.
        /// </summary>
        [Obsolete ("", true)]
        public Vector2Double Resolution { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.Resolution; } }

        [Obsolete ("", true)]
        public IPalette? GetPalette() { this.VerifyNotDisposed(); return InnerRef.GetPalette(); }

        /// <summary>
        /// Returns the inner bitmap's lock object as is; this proxy does not wrap it.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapLock Lock() { this.VerifyNotDisposed(); return InnerRef.Lock(); }

        public PixelFormat PixelFormat { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.PixelFormat; } }
        Vector2Double IBitmapSource.Resolution { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return ((IBitmapSource)this.InnerRef).Resolution; } }
        public SizeInt32 Size { [MethodImpl (MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return InnerRef.Size; } }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, Int32 bufferStride, UInt32 bufferSize, in RectInt32? srcRect)
        { this.VerifyNotDisposed(); InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, srcRect); }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        IPalette? IBitmapSource.GetPalette() { this.VerifyNotDisposed(); return ((IBitmapSource)this.InnerRef).GetPalette(); }

        [Obsolete ("", true)]
        void IInternalImpl.InternalImplementationOnly() { this.VerifyNotDisposed(); ((IInternalImpl)this.InnerRef).InternalImplementationOnly(); }

        /// <summary>
        /// Unlike the other members, this one makes no check of its own: it calls the public
        /// CopyPixels, which runs VerifyNotDisposed and then forwards.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, Int32 bufferStride, UInt32 bufferSize, in RectInt32? srcRect)
        { CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect); }
    }
}
