/*
 * Wraps file-type bitmap sources, in plain and pixel-typed forms, in proxies that forward property
 * reads, locking and pixel copies to the wrapped source. As with the sink proxies, a factory casts
 * the object reference and builds the proxy, the constructor checks the wrapped source for
 * disposal, and each member checks the proxy before calling InnerRef. Unlike the sinks, Lock here
 * takes no rectangle or options and Resolution has no setter, and the proxies add ColorContext and
 * ColorProfile.
 */
using PaintDotNet.ApplicationModel;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.ComponentModel.Extensions;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Buffers;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeBitmapSourceProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast throws InvalidCastException when a non-null objectRef is not an
        /// IFileTypeBitmapSource.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeBitmapSourceProxy(
                (IFileTypeBitmapSource)objectRef,
                proxyOptions);
        }
    }

    internal sealed class IFileTypeBitmapSourceProxy
        : ObjectRefProxy<IFileTypeBitmapSource>,
        IFileTypeBitmapSource
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapSourceProxy(
            IFileTypeBitmapSource objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped source before the proxy is handed out; later members check the
            // proxy instead.
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// ColorContext and ColorProfile are read from the wrapped source on every access; the
        /// proxy stores neither.
        /// </summary>
        public IColorContext ColorContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return this.InnerRef.ColorContext;
            }
        }

        public IColorProfile ColorProfile
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return this.InnerRef.ColorProfile;
            }
        }

#pragma warning disable CS0809 // Obsolete member overrides non-obsolete member

        /// <summary>
        /// The error-level Obsolete blocks use through the proxy class, so readers of Resolution go
        /// through IBitmapSource, whose explicit getter appears below.
        /// </summary>
        [Obsolete("", true)]
        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return this.InnerRef.Resolution;
            }
        }

        [Obsolete("", true)]
        public IPalette GetPalette()
        {
            this.VerifyNotDisposed();

            return this.InnerRef.GetPalette();
        }

        /// <summary>
        /// Takes no rectangle or options; the returned lock comes straight from the wrapped source,
        /// and the proxy neither tracks nor releases it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapLock Lock()
        {
            this.VerifyNotDisposed();

            return this.InnerRef.Lock();
        }

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return InnerRef.PixelFormat;
            }
        }

        /// <summary>
        /// The cast selects the wrapped object's IBitmapSource slot, which may be implemented
        /// explicitly there.
        /// </summary>
        Vector2Double IBitmapSource.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return ((IBitmapSource)this.InnerRef).Resolution;
            }
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return InnerRef.Size;
            }
        }

        /// <summary>
        /// Buffer arguments pass through untouched; the proxy does not relate bufferSize to
        /// bufferStride or to the rectangle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            this.VerifyNotDisposed();

            InnerRef.CopyPixels(
                pBuffer,
                bufferStride,
                bufferSize,
                in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IPalette IBitmapSource.GetPalette()
        {
            this.VerifyNotDisposed();

            return ((IBitmapSource)this.InnerRef).GetPalette();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            this.VerifyNotDisposed();

            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Sends the interface call through the public CopyPixels, so both calls share one path.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }

    /// <summary>
    /// Casts to IFileTypeBitmapSource&lt;TPixel&gt;, so a source of another pixel type fails the
    /// cast.
    /// </summary>
    internal sealed class IFileTypeBitmapSourceProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeBitmapSourceProxy<TPixel>(
                (IFileTypeBitmapSource<TPixel>)objectRef,
                proxyOptions);
        }
    }

    /// <summary>
    /// Callers get IFileTypeBitmapLock&lt;TPixel&gt; from the class or the generic interface, and
    /// IFileTypeBitmapLock through IFileTypeBitmapSource, each from the matching slot of the
    /// wrapped source.
    /// </summary>
    internal sealed class IFileTypeBitmapSourceProxy<TPixel>
        : ObjectRefProxy<IFileTypeBitmapSource<TPixel>>,
        IFileTypeBitmapSource<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapSourceProxy(
            IFileTypeBitmapSource<TPixel> objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapLock<TPixel> Lock()
        {
            this.VerifyNotDisposed();

            return InnerRef.Lock();
        }

        public IColorContext ColorContext
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return InnerRef.ColorContext;
            }
        }

        public IColorProfile ColorProfile
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return InnerRef.ColorProfile;
            }
        }

#pragma warning disable CS0809 // Obsolete member overrides non-obsolete member

        [Obsolete("", true)]
        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return InnerRef.Resolution;
            }
        }

        [Obsolete("", true)]
        public IPalette GetPalette()
        {
            this.VerifyNotDisposed();

            return InnerRef.GetPalette();
        }

        /// <summary>
        /// Casting InnerRef to the non-generic interface picks its untyped Lock rather than the
        /// typed one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IFileTypeBitmapLock IFileTypeBitmapSource.Lock()
        {
            this.VerifyNotDisposed();

            return ((IFileTypeBitmapSource)this.InnerRef).Lock();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            this.VerifyNotDisposed();

            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
#pragma warning restore CS0809 // Obsolete member overrides non-obsolete member

        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return InnerRef.PixelFormat;
            }
        }

        Vector2Double IBitmapSource.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return ((IBitmapSource)this.InnerRef).Resolution;
            }
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return InnerRef.Size;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            this.VerifyNotDisposed();

            InnerRef.CopyPixels(
                pBuffer,
                bufferStride,
                bufferSize,
                in srcRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IPalette IBitmapSource.GetPalette()
        {
            this.VerifyNotDisposed();

            return ((IBitmapSource)this.InnerRef).GetPalette();
        }

        /// <summary>
        /// Same shared path as the non-generic proxy's explicit CopyPixels.
        /// </summary>
        unsafe void IBitmapSource.CopyPixels(
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? srcRect)
        {
            this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
