/*
 * Wraps imaging objects in thin proxies built on ObjectRefProxy<T>: locked bitmaps, solid-color
 * bitmaps and solid-color bitmap sources, each in an untyped and a pixel-typed form. Factories
 * turn an IObjectRef into the matching proxy. Every proxied property and method first runs the
 * proxy's own VerifyNotDisposed check and then forwards to InnerRef, so no call reaches the
 * wrapped object unless that check has run first. Partial class blocks add one interface at a
 * time. Explicit implementations cast InnerRef to the base interface so the call binds to that
 * interface's member. None of the members shown cache anything: each value is read from or written
 * to InnerRef on every call.
 */
using System;
using System.Runtime.CompilerServices;
            using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet;
using System.Diagnostics.Contracts;
            // Default namespace usings
            using PaintDotNet.Imaging;
            using PaintDotNet.Rendering;
            using System.Numerics;
namespace PaintDotNet.Imaging.Proxies
{
    // ILockedBitmapProxy
    internal sealed partial class ILockedBitmapProxy : ObjectRefProxy<ILockedBitmap>, ILockedBitmap
    {
        /// <summary>
        /// The base constructor runs first with the wrapped object and options. The body then
        /// checks the wrapped object itself, so a disposed object is caught when the proxy is built
        /// rather than on its first use.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILockedBitmapProxy(ILockedBitmap objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
			// This check runs against objectRef, the wrapped object. The member bodies below
			// instead call the proxy's own inherited VerifyNotDisposed.
			objectRef.VerifyNotDisposed();
        }
        // Properties
        /// <inheritdoc />
        public PixelFormat PixelFormat
        {
            // AggressiveInlining asks the JIT to inline this one-line forwarder, so going through
            // the proxy costs little beyond the check.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Every member keeps the same order: check the proxy first, then touch InnerRef.
                // Swapping the two lines would let a call reach the wrapped object before the
                // check.
                VerifyNotDisposed();
                // Read live from the wrapped bitmap on each access. A change made through InnerRef
                // elsewhere shows up here at once.
                return InnerRef.PixelFormat;
            }
        }
        /// <inheritdoc />
        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Size is forwarded as the wrapped object reports it. Zero or empty sizes are
                // passed on without any check here.
                return InnerRef.Size;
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
            // The setter writes through to the wrapped object, so the new resolution is seen by
            // every holder of InnerRef, not just by users of this proxy. Only this ILockedBitmap
            // view has a setter; the IBitmapSource view further down is read-only.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Resolution = value;
            }
        }
        // Methods
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            // Lock hands back the wrapped object's own IBitmapLock, not a proxy of it. Calls made
            // later on that lock do not pass through this proxy's VerifyNotDisposed.
            VerifyNotDisposed();
            // rect and lockOptions reach InnerRef unchanged. Any bounds check of rect against Size
            // is left to the wrapped object.
            return InnerRef.Lock(rect, lockOptions);
        }
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPalette(IPalette palette)
        {
            VerifyNotDisposed();
            // palette is passed exactly as given, null included. What a null palette means is
            // decided by InnerRef.
            InnerRef.SetPalette(palette);
        }
    }
}
namespace PaintDotNet.Imaging.Proxies
{
    // ILockedBitmapProxy
    internal sealed partial class ILockedBitmapProxy : ObjectRefProxy<ILockedBitmap>, IBitmapSource
    {
        // Properties
        /// <inheritdoc />
        PixelFormat IBitmapSource.PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The cast binds the call to IBitmapSource.PixelFormat on the wrapped object. If
                // that object implements the interface member separately from its ILockedBitmap
                // member, this view reports the IBitmapSource one.
                return ((IBitmapSource)InnerRef).PixelFormat;
            }
        }
        /// <inheritdoc />
        Vector2Double IBitmapSource.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Only a getter is exposed through IBitmapSource, so code holding the proxy under
                // that interface can read the resolution but cannot change it.
                return ((IBitmapSource)InnerRef).Resolution;
            }
        }
        /// <inheritdoc />
        SizeInt32 IBitmapSource.Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Same cast pattern as PixelFormat above. Through IBitmapSource, the size comes
                // from the wrapped object's IBitmapSource member.
                return ((IBitmapSource)InnerRef).Size;
            }
        }
        // Methods
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            // This public method is also the target of the explicit IBitmapSource.CopyPixels
            // further down, so both entry points run this single check.
            VerifyNotDisposed();
            // srcRect travels by readonly reference, and a null value arrives at InnerRef as null.
            // The proxy does not validate pBuffer, bufferStride or bufferSize against the region
            // being copied; sizing the destination is left to the caller and InnerRef.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            // The palette object is returned as InnerRef gives it, not wrapped, and may be null if
            // InnerRef returns null.
            return InnerRef.GetPalette();
        }
    }
}
namespace PaintDotNet.Imaging.Proxies
{
    // ILockedBitmapProxy
    internal sealed partial class ILockedBitmapProxy : ObjectRefProxy<ILockedBitmap>, IBitmapLock
    {
        // Properties
        /// <inheritdoc />
        public unsafe void* Buffer
        {
            // Buffer gives out a raw pointer. Only the act of getting it is checked; reads and
            // writes made through the pointer afterwards bypass the proxy entirely.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Buffer;
            }
        }
        /// <inheritdoc />
        public nuint BufferSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // BufferSize is nuint, so it is pointer-sized and unsigned and is forwarded
                // without narrowing.
                return InnerRef.BufferSize;
            }
        }
        /// <inheritdoc />
        public int BufferStride
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // BufferStride is forwarded as the wrapped lock reports it, with no conversion.
                return InnerRef.BufferStride;
            }
        }
        /// <inheritdoc />
        PixelFormat IBitmapLock.PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The cast reaches IBitmapLock.PixelFormat on the wrapped object, keeping the lock
                // view apart from the bitmap view's PixelFormat.
                return ((IBitmapLock)InnerRef).PixelFormat;
            }
        }
        /// <inheritdoc />
        SizeInt32 IBitmapLock.Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapLock)InnerRef).Size;
            }
        }
        // Proxies for anonymous interface implementations
        /// <inheritdoc />
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            // The call goes to this proxy's public CopyPixels rather than straight to InnerRef.
            // The check therefore runs once, inside that method, and both interface paths share
            // one body.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
namespace PaintDotNet.Imaging.Proxies
{
    // ILockedBitmapProxy<TPixel>
    internal sealed partial class ILockedBitmapProxy<TPixel> : ObjectRefProxy<ILockedBitmap<TPixel>>, ILockedBitmap<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Same construction order as the untyped proxy: base constructor first, then the wrapped
        /// ILockedBitmap&lt;TPixel&gt; is checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ILockedBitmapProxy(ILockedBitmap<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
			objectRef.VerifyNotDisposed();
        }
        // Properties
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
        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }
        // Methods
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            VerifyNotDisposed();
            // The typed overload returns IBitmapLock<TPixel>, again the wrapped object's own lock
            // rather than a proxy.
            return InnerRef.Lock(rect, lockOptions);
        }
        // Proxy for more-derived property with a possibly unsafe-to-use interface
        /// <inheritdoc />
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
                // Writes through to the wrapped typed bitmap; the change is visible through every
                // view of it.
                InnerRef.Resolution = value;
            }
        }
        // Proxy for more-derived method with a possibly unsafe-to-use interface
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            // This explicit IBitmap.Lock is what callers reach when they hold the proxy as
            // IBitmap. It does not reuse the typed Lock above.
            VerifyNotDisposed();
            // Casting to IBitmap makes the wrapped object's untyped Lock produce the IBitmapLock.
            // Whatever that implementation returns is passed on unchanged.
            return ((IBitmap)InnerRef).Lock(rect, lockOptions);
        }
        // Proxy for less-derived method with a possibly unsafe-to-use interface
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPalette(IPalette palette)
        {
            VerifyNotDisposed();
            // Forwarded unchanged, like the untyped proxy's SetPalette.
            InnerRef.SetPalette(palette);
        }
        // Proxies for anonymous interface implementations
        /// <inheritdoc />
        PixelFormat IBitmapSource.PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapSource)InnerRef).PixelFormat;
            }
        }
        /// <inheritdoc />
        Vector2Double IBitmapSource.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Only a getter through IBitmapSource, matching the untyped proxy's explicit view.
                return ((IBitmapSource)InnerRef).Resolution;
            }
        }
        /// <inheritdoc />
        SizeInt32 IBitmapSource.Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapSource)InnerRef).Size;
            }
        }
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            VerifyNotDisposed();
            // The explicit IBitmapSource.CopyPixels in the IBitmapLock<TPixel> block below routes
            // through here.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            return InnerRef.GetPalette();
        }
    }
}
namespace PaintDotNet.Imaging.Proxies
{
    // ILockedBitmapProxyFactory<TPixel>
    internal sealed class ILockedBitmapProxyFactory<TPixel> : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// The factory lets a caller holding only an IObjectRef get a typed proxy without naming
        /// the proxy class.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The hard cast throws InvalidCastException when objectRef is not an
            // ILockedBitmap<TPixel> with this same TPixel, so no proxy is built. A null objectRef
            // passes the cast unchanged and reaches the constructor.
            return new ILockedBitmapProxy<TPixel>((ILockedBitmap<TPixel>)objectRef, proxyOptions);
        }
    }
}
namespace PaintDotNet.Imaging.Proxies
{
    // ILockedBitmapProxy<TPixel>
    internal sealed partial class ILockedBitmapProxy<TPixel> : ObjectRefProxy<ILockedBitmap<TPixel>>, IBitmapLock<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Properties
        /// <inheritdoc />
        public unsafe TPixel* Buffer
        {
            // The typed Buffer returns TPixel*, letting callers index whole pixels instead of
            // bytes. As with the untyped pointer, use of it after this getter is not checked.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Buffer;
            }
        }
        // Proxy for property with a more-derived type in a base interface
        /// <inheritdoc />
        unsafe void* IBitmapLock.Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The void* value comes from the wrapped object's own IBitmapLock.Buffer, not from
                // converting the typed pointer above.
                return ((IBitmapLock)InnerRef).Buffer;
            }
        }
        /// <inheritdoc />
        public nuint BufferSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Forwarded as the wrapped typed lock reports it.
                return InnerRef.BufferSize;
            }
        }
        /// <inheritdoc />
        public int BufferStride
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BufferStride;
            }
        }
        /// <inheritdoc />
        PixelFormat IBitmapLock.PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Binds to the wrapped object's IBitmapLock.PixelFormat member through the cast.
                return ((IBitmapLock)InnerRef).PixelFormat;
            }
        }
        /// <inheritdoc />
        SizeInt32 IBitmapLock.Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapLock)InnerRef).Size;
            }
        }
        // Proxies for anonymous interface implementations
        /// <inheritdoc />
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            // Delegates to this proxy's public CopyPixels, so the check runs only once.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
namespace PaintDotNet.Imaging.Proxies
{
    // ISolidColorBitmapProxyFactory
    internal sealed class ISolidColorBitmapProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Like the other factories, a wrong object type fails at this cast with
            // InvalidCastException before construction.
            return new ISolidColorBitmapProxy((ISolidColorBitmap)objectRef, proxyOptions);
        }
    }
    // ISolidColorBitmapProxy
    internal sealed class ISolidColorBitmapProxy : ObjectRefProxy<ISolidColorBitmap>, ISolidColorBitmap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBitmapProxy(ISolidColorBitmap objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
			// The wrapped ISolidColorBitmap is checked once here, after the base constructor has
			// run.
			objectRef.VerifyNotDisposed();
        }
        // Methods
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetColor(Span<byte> buffer)
        {
            // GetColor takes a byte span. The proxy does not compare its length with the pixel
            // format, so an empty or short span reaches InnerRef as given.
            VerifyNotDisposed();
            InnerRef.GetColor(buffer);
        }
        // Properties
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
        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Size;
            }
        }
        // Proxy for more-derived property with a possibly unsafe-to-use interface
        /// <inheritdoc />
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
                // Writes through to the wrapped solid-color bitmap; this proxy keeps no copy of
                // the value.
                InnerRef.Resolution = value;
            }
        }
        // Proxy for more-derived method with a possibly unsafe-to-use interface
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLock Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            // Returns the wrapped object's own lock, unwrapped, so calls on it skip this proxy's
            // check.
            VerifyNotDisposed();
            return InnerRef.Lock(rect, lockOptions);
        }
        // Proxy for less-derived method with a possibly unsafe-to-use interface
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPalette(IPalette palette)
        {
            VerifyNotDisposed();
            InnerRef.SetPalette(palette);
        }
        // Proxies for anonymous interface implementations
        /// <inheritdoc />
        PixelFormat IBitmapSource.PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The cast reaches the wrapped object's IBitmapSource member for this explicit
                // view.
                return ((IBitmapSource)InnerRef).PixelFormat;
            }
        }
        /// <inheritdoc />
        Vector2Double IBitmapSource.Resolution
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapSource)InnerRef).Resolution;
            }
        }
        /// <inheritdoc />
        SizeInt32 IBitmapSource.Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapSource)InnerRef).Size;
            }
        }
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            VerifyNotDisposed();
            // Both the public CopyPixels and the explicit IBitmapSource one arrive here, so the
            // check runs once per copy.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            // Returned as InnerRef gives it, not wrapped.
            return InnerRef.GetPalette();
        }
        // Proxies for anonymous interface implementations
        /// <inheritdoc />
        public unsafe void* Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // A raw pointer from the wrapped object. Only getting it is checked; use through
                // the pointer is not.
                return InnerRef.Buffer;
            }
        }
        /// <inheritdoc />
        public nuint BufferSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Pointer-sized and unsigned, forwarded without narrowing.
                return InnerRef.BufferSize;
            }
        }
        /// <inheritdoc />
        public int BufferStride
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BufferStride;
            }
        }
        /// <inheritdoc />
        PixelFormat IBitmapLock.PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Binds to the wrapped object's IBitmapLock member, apart from the public
                // PixelFormat above.
                return ((IBitmapLock)InnerRef).PixelFormat;
            }
        }
        /// <inheritdoc />
        SizeInt32 IBitmapLock.Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IBitmapLock)InnerRef).Size;
            }
        }
        /// <inheritdoc />
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            // Routes to the public CopyPixels above instead of InnerRef, keeping a single checked
            // path.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
namespace PaintDotNet.Imaging.Proxies
{
    // ISolidColorBitmapSourceProxyFactory
    internal sealed class ISolidColorBitmapSourceProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException for an objectRef that is not an ISolidColorBitmapSource.
            return new ISolidColorBitmapSourceProxy((ISolidColorBitmapSource)objectRef, proxyOptions);
        }
    }
    // ISolidColorBitmapSourceProxy
    internal sealed class ISolidColorBitmapSourceProxy : ObjectRefProxy<ISolidColorBitmapSource>, ISolidColorBitmapSource
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBitmapSourceProxy(ISolidColorBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
			// Runs after the base constructor and checks the wrapped source before any member can
			// be used.
			objectRef.VerifyNotDisposed();
        }
        // Methods
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetColor(Span<byte> buffer)
        {
            VerifyNotDisposed();
            // The byte span passes through unchanged; its length is not checked against the pixel
            // size here.
            InnerRef.GetColor(buffer);
        }
        // Properties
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
                // Unlike ISolidColorBitmapProxy, this source proxy exposes Resolution as get-only,
                // so the resolution cannot be written through it.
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
                return InnerRef.Size;
            }
        }
        // Methods
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            VerifyNotDisposed();
            // Serves the explicit IBitmapSource entry below as well, through one check.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            return InnerRef.GetPalette();
        }
        // Proxies for anonymous interface implementations
        /// <inheritdoc />
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            // Sends the interface call to the public CopyPixels so the check runs once.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
namespace PaintDotNet.Imaging.Proxies
{
    // ISolidColorBitmapSourceProxyFactory<TPixel>
    internal sealed class ISolidColorBitmapSourceProxyFactory<TPixel> : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast needs the same TPixel as the factory's type argument. A source typed for
            // another pixel type throws InvalidCastException here.
            return new ISolidColorBitmapSourceProxy<TPixel>((ISolidColorBitmapSource<TPixel>)objectRef, proxyOptions);
        }
    }
    // ISolidColorBitmapSourceProxy<TPixel>
    internal sealed class ISolidColorBitmapSourceProxy<TPixel> : ObjectRefProxy<ISolidColorBitmapSource<TPixel>>, ISolidColorBitmapSource<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBitmapSourceProxy(ISolidColorBitmapSource<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
			// Checks the wrapped typed source once the base constructor has run.
			objectRef.VerifyNotDisposed();
        }
        // Properties
        /// <inheritdoc />
        public TPixel Color
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Color is an unmanaged TPixel returned by value, so the caller gets its own copy
                // of the pixel read at this moment.
                return InnerRef.Color;
            }
        }
        // Methods
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void GetColor(Span<byte> buffer)
        {
            VerifyNotDisposed();
            // This byte-oriented path sits beside the typed Color property. Both read the same
            // wrapped object, and the span is not checked here.
            InnerRef.GetColor(buffer);
        }
        // Proxy for more-derived property with a possibly unsafe-to-use interface
        /// <inheritdoc />
        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The typed source reports its pixel format through the same check-then-forward
                // order.
                return InnerRef.PixelFormat;
            }
        }
        // Proxy for more-derived property with a possibly unsafe-to-use interface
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
        // Proxy for more-derived property with a possibly unsafe-to-use interface
        /// <inheritdoc />
        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Forwarded live from the wrapped source each time.
                return InnerRef.Size;
            }
        }
        // Proxy for more-derived method with a possibly unsafe-to-use interface
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            VerifyNotDisposed();
            // Arguments reach InnerRef unchanged, and a null srcRect stays null.
            InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
        // Proxy for more-derived method with a possibly unsafe-to-use interface
        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPalette GetPalette()
        {
            VerifyNotDisposed();
            // The palette is returned unwrapped, exactly as InnerRef gives it.
            return InnerRef.GetPalette();
        }
        // Proxies for anonymous interface implementations
        /// <inheritdoc />
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in Nullable<RectInt32> srcRect)
        {
            // Delegates to the public CopyPixels above, so the check runs only once.
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
namespace PaintDotNet.Imaging.Proxies
{
    // ISolidColorBitmapProxyFactory<TPixel>
    internal sealed class ISolidColorBitmapProxyFactory<TPixel> : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Casts to ISolidColorBitmap<TPixel> and builds ISolidColorBitmapProxy<TPixel>. A
            // mismatched object or pixel type fails at the cast.
            return new ISolidColorBitmapProxy<TPixel>((ISolidColorBitmap<TPixel>)objectRef, proxyOptions);
        }
    }
}
