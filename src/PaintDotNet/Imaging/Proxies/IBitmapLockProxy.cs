using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    /// <summary>
    /// Represents a proxy factory for creating
    /// <see cref="IBitmapLock">IBitmapLock</see> proxies.
    /// </summary>
    internal sealed class IBitmapLockProxyFactory
        : ObjectRefProxyFactory
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException for any object that is not an IBitmapLock.
            return new IBitmapLockProxy((IBitmapLock)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Represents an area of pixel data in an <see cref="IBitmap">IBitmap</see>
    /// that is marked for either reading, writing, or reading and writing.
    /// </summary>
    /// <remarks>
    /// <see cref="IBitmapLock"/> objects are intended to be owned by a
    /// <see langword="using"/> statement. They should not be stored as fields
    /// on a longer-living object This helps to ensure that you have properly
    /// and promptly disposed of your lock once you are done using it.
    /// </remarks>
    internal sealed class IBitmapLockProxy
        : ObjectRefProxy<IBitmapLock>, IBitmapLock
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLockProxy(IBitmapLock objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // A lock that is already released cannot be wrapped, since its buffer would no longer
            // be valid.
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        public unsafe void* Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The pointer stays usable only while the lock is held; the check guards this
                // read, not later use of the returned pointer after disposal.
                return InnerRef.Buffer;
            }
        }

        /// <inheritdoc/>
        public nuint BufferSize
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // BufferSize is a nuint, so it can exceed what an int or uint holds on 64-bit;
                // narrow it only after a range check.
                return InnerRef.BufferSize;
            }
        }

        /// <inheritdoc/>
        public int BufferStride
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The stride is an int and is the byte distance between rows, which may be more
                // than width times pixel size.
                return InnerRef.BufferStride;
            }
        }

        /// <inheritdoc/>
        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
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
    }

    /// <summary>
    /// Represents a proxy factory for creating
    /// <see cref="IBitmapLockProxy{TPixel}">IBitmapLockProxy&lt;TPixel&gt;</see> proxies.
    /// </summary>
    internal sealed class IBitmapLockProxyFactory<TPixel>
        : ObjectRefProxyFactory
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <inheritdoc/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Needs an IBitmapLock of the same TPixel; a lock of another pixel type fails the
            // cast.
            return new IBitmapLockProxy<TPixel>((IBitmapLock<TPixel>)objectRef, proxyOptions);
        }
    }

    /// <summary>
    /// Represents an area of pixel data in an <see cref="IBitmap{TPixel}">IBitmap&lt;TPixel&gt;</see>
    /// that is marked for either reading, writing, or reading and writing.
    /// </summary>
    /// <inheritdoc cref="IBitmapLockProxy"/>
    internal sealed class IBitmapLockProxy<TPixel>
        : ObjectRefProxy<IBitmapLock<TPixel>>, IBitmapLock<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapLockProxy(IBitmapLock<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <inheritdoc/>
        public unsafe TPixel* Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Buffer;
            }
        }

        /// <summary>
        /// Explicit implementation so the untyped void* Buffer stays reachable through IBitmapLock
        /// while the public Buffer returns TPixel*.
        /// </summary>
        unsafe void* IBitmapLock.Buffer
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Forwards through the untyped interface, so both Buffer views come from the
                // wrapped lock and not from each other.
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
                return InnerRef.BufferSize;
            }
        }

        /// <inheritdoc/>
        public int BufferStride
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.BufferStride;
            }
        }

        /// <inheritdoc/>
        public PixelFormat PixelFormat
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.PixelFormat;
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
    }
}
