/*
 * Wraps file-type bitmap sinks, in a plain form and a pixel-typed form, in proxy objects that
 * forward each member to the wrapped sink. Each factory's CreateProxy casts the incoming object
 * reference to the sink interface and passes it, with the proxy options, to the matching proxy
 * constructor. Each forwarding member first runs the proxy's own disposal check and then calls
 * InnerRef, so the proxy keeps no state beyond the base proxy and the wrapped object. Explicit
 * interface implementations cast InnerRef to the same interface, so each interface slot reaches
 * the matching slot of the wrapped sink.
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
    internal sealed class IFileTypeBitmapSinkProxyFactory
        : ObjectRefProxyFactory
    {
        /// <summary>
        /// Builds the non-generic sink proxy; the cast throws InvalidCastException when a non-null
        /// objectRef does not implement IFileTypeBitmapSink.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeBitmapSinkProxy(
                (IFileTypeBitmapSink)objectRef,
                proxyOptions);
        }
    }

    /// <summary>
    /// Members fall into three groups: public members callable on the class, members marked
    /// obsolete-as-error that compile only when reached through an interface, and explicit
    /// implementations for IBitmap and IBitmapSource, whose same-named members differ in return
    /// type or accessors.
    /// </summary>
    internal sealed class IFileTypeBitmapSinkProxy
        : ObjectRefProxy<IFileTypeBitmapSink>,
        IFileTypeBitmapSink
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapSinkProxy(
            IFileTypeBitmapSink objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped sink rather than the proxy, so a proxy is not built around an
            // object already disposed; the members below check the proxy itself instead.
            objectRef.VerifyNotDisposed();
        }

#pragma warning disable CS0809 // Obsolete member overrides non-obsolete member

        /// <summary>
        /// The true argument makes any use through the class type a compile error, so callers must
        /// reach Resolution through an interface such as IBitmap or IBitmapSource.
        /// </summary>
        [Obsolete("", true)]
        public Vector2Double Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Every forwarder runs the disposal check before touching InnerRef, so the check
                // sees each call before the inner sink does.
                this.VerifyNotDisposed();

                return this.InnerRef.Resolution;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.VerifyNotDisposed();

                this.InnerRef.Resolution = value;
            }
        }

        [Obsolete("", true)]
        public IPalette GetPalette()
        {
            this.VerifyNotDisposed();

            return this.InnerRef.GetPalette();
        }

        /// <summary>
        /// This is the only public Lock, and it returns the file-type lock; the IBitmap.Lock slot
        /// below returns the base IBitmapLock from the inner sink's own IBitmap implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapLock Lock(
            RectInt32 rect,
            BitmapLockOptions lockOptions)
        {
            this.VerifyNotDisposed();

            return this.InnerRef.Lock(rect, lockOptions);
        }

        [Obsolete("", true)]
        public void SetPalette(IPalette palette)
        {
            this.VerifyNotDisposed();

            this.InnerRef.SetPalette(palette);
        }
#pragma warning restore CS0809 // Obsolete member overrides non-obsolete member

        /// <summary>
        /// Casting InnerRef to IBitmap selects the wrapped object's IBitmap slot, which may be
        /// explicitly implemented there and so differ from its public Resolution.
        /// </summary>
        Vector2Double IBitmap.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return ((IBitmap)this.InnerRef).Resolution;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.VerifyNotDisposed();

                ((IBitmap)this.InnerRef).Resolution = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapLock IBitmap.Lock(
            RectInt32 rect,
            BitmapLockOptions lockOptions)
        {
            this.VerifyNotDisposed();

            return ((IBitmap)this.InnerRef).Lock(rect, lockOptions);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IBitmap.SetPalette(IPalette palette)
        {
            this.VerifyNotDisposed();

            ((IBitmap)this.InnerRef).SetPalette(palette);
        }

        /// <summary>
        /// PixelFormat and Size are plain forwarders; the proxy caches nothing, so each read goes
        /// to the wrapped sink.
        /// </summary>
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
        /// IBitmapSource exposes Resolution read-only, so this slot has only a getter, while the
        /// IBitmap slot above has both accessors.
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
        /// The pointer, stride, size and optional source rectangle pass through unchanged; the
        /// proxy itself does not compare bufferSize with the stride or the rectangle.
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

        /// <summary>
        /// Forwarded to the inner object's IInternalImpl slot after the disposal check, like the
        /// other members.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            this.VerifyNotDisposed();

            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Routes the IBitmapSource slot to the public CopyPixels, so both paths share one disposal
        /// check and one forwarding call.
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
    /// Same as the non-generic factory, but the cast target is IFileTypeBitmapSink&lt;TPixel&gt;,
    /// so a sink with a different pixel type fails the cast.
    /// </summary>
    internal sealed class IFileTypeBitmapSinkProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeBitmapSinkProxy<TPixel>(
                (IFileTypeBitmapSink<TPixel>)objectRef,
                proxyOptions);
        }
    }

    /// <summary>
    /// Adds the pixel-typed Lock on top of the non-generic members; the lock type depends on the
    /// interface the caller uses: IFileTypeBitmapLock&lt;TPixel&gt; from the class,
    /// IFileTypeBitmapLock from IFileTypeBitmapSink, IBitmapLock&lt;TPixel&gt; from
    /// IBitmap&lt;TPixel&gt; and IBitmapLock from IBitmap.
    /// </summary>
    internal sealed class IFileTypeBitmapSinkProxy<TPixel>
        : ObjectRefProxy<IFileTypeBitmapSink<TPixel>>,
        IFileTypeBitmapSink<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapSinkProxy(
            IFileTypeBitmapSink<TPixel> objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Same check on the wrapped sink as the non-generic constructor, made before any
            // member can be called.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeBitmapLock<TPixel> Lock(
            RectInt32 rect,
            BitmapLockOptions lockOptions)
        {
            this.VerifyNotDisposed();

            return InnerRef.Lock(rect, lockOptions);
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

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.VerifyNotDisposed();

                InnerRef.Resolution = value;
            }
        }

        [Obsolete("", true)]
        public IPalette GetPalette()
        {
            this.VerifyNotDisposed();

            return InnerRef.GetPalette();
        }

        /// <summary>
        /// The cast picks the inner sink's non-generic Lock, so callers holding only
        /// IFileTypeBitmapSink get the untyped lock that the wrapped sink itself returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IFileTypeBitmapLock IFileTypeBitmapSink.Lock(
            RectInt32 rect,
            BitmapLockOptions lockOptions)
        {
            this.VerifyNotDisposed();

            return ((IFileTypeBitmapSink)this.InnerRef).Lock(rect, lockOptions);
        }

        [Obsolete("", true)]
        public void SetPalette(IPalette palette)
        {
            this.VerifyNotDisposed();

            InnerRef.SetPalette(palette);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            this.VerifyNotDisposed();

            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
#pragma warning restore CS0809 // Obsolete member overrides non-obsolete member

        /// <summary>
        /// Casting to IBitmap&lt;TPixel&gt; reaches the wrapped sink's typed IBitmap slot, which is
        /// separate from its file-type Lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapLock<TPixel> IBitmap<TPixel>.Lock(
            RectInt32 rect,
            BitmapLockOptions lockOptions)
        {
            this.VerifyNotDisposed();

            return ((IBitmap<TPixel>)this.InnerRef).Lock(rect, lockOptions);
        }

        Vector2Double IBitmap.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                this.VerifyNotDisposed();

                return ((IBitmap)this.InnerRef).Resolution;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.VerifyNotDisposed();

                ((IBitmap)this.InnerRef).Resolution = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapLock IBitmap.Lock(
            RectInt32 rect,
            BitmapLockOptions lockOptions)
        {
            this.VerifyNotDisposed();

            return ((IBitmap)this.InnerRef).Lock(rect, lockOptions);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        void IBitmap.SetPalette(IPalette palette)
        {
            this.VerifyNotDisposed();

            ((IBitmap)this.InnerRef).SetPalette(palette);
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
        /// Same unchecked pass-through of buffer arguments as the non-generic CopyPixels.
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

        /// <summary>
        /// Shares the public CopyPixels path, as in the non-generic proxy, so the disposal check
        /// runs once per call.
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
