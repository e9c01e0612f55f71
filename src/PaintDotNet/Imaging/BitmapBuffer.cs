/*
 * Holds one block of native memory rented from NativeAllocPool, plus a cached Direct2D device
 * context over it. On disposal it decides whether the whole object goes back to a BitmapBufferPool
 * or the block is released. Allocate is the only way to create one. SetPool attaches a pool, and
 * while one is attached, Dispose or the finalizer hands the buffer to it instead of freeing it.
 * Destroy ignores the pool and frees everything. The isDisposed flag is swapped atomically so each
 * teardown path runs once, and it is reset to 0 when the buffer goes back to a pool.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using PaintDotNet.Direct2D1;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Owns a native pixel buffer and binds the lifetime decisions of the buffer <i>to itself</i>
    /// rather than to a user-facing bitmap.
    /// 
    /// This allows us to decouple the use of per-buffer ownership features (like wrapping the buffer in a cached D2D1 device
    /// context) from the "user-facing aspects" of the bitmap implementation.
    /// </summary>
    internal sealed class BitmapBuffer
        : IDisposable
        , IIsDisposed
        , IBitmapDeviceContextSourceRaw
    {
        private NativeAlloc ptr;
        private BitmapBufferPool? pool;
        private IDeviceContext? cachedDeviceContext;
        private int cachedDeviceContextStride;
        /// <summary>
        /// 0 while live and 1 once disposed. It is an int so Interlocked and Volatile can update
        /// it.
        /// </summary>
        private int isDisposed;

        public static unsafe BitmapBuffer Allocate(nuint size, bool zeroFill)
        {
            var ptr = NativeAllocPool.Instance.Rent(size, zeroFill);

            try
            {
                var bitmapDataOwner = new BitmapBuffer(ptr);
                // The new buffer now holds the allocation, so the local copy is detached. If
                // construction throws, the catch disposes the still-attached rental instead.
                ptr.Detach();
                return bitmapDataOwner;
            }
            catch (Exception)
            {
                ptr.Dispose();
                throw;
            }
        }

        public unsafe void* Ptr => this.ptr.Get();

        public nuint Size => this.ptr.Size;

        public bool IsDisposed => Volatile.Read(in this.isDisposed) != 0;

        private BitmapBuffer(NativeAlloc ptr)
        {
            this.ptr = ptr;
        }

        ~BitmapBuffer()
        {
            // Marks the buffer disposed before Dispose(false) decides where the memory goes.
            Volatile.Write(ref this.isDisposed, 1);
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref this.isDisposed, 1) == 0)
            {
                Dispose(disposing: true);
            }
        }

        private void Dispose(bool disposing)
        {
            // Taking the pool out atomically means at most one caller returns this buffer to it. A
            // buffer with no pool is freed instead.
            var pool = Interlocked.Exchange(ref this.pool, null);

            if (pool is not null)
            {
                if (!disposing)
                {
                    // The pool has taken over our finalization duties
                    this.cachedDeviceContext = null;
                    // The finalizer has already run, so re-registering lets it run again if the
                    // pooled buffer is later abandoned.
                    GC.ReRegisterForFinalize(this);
                }

                // Reset so that a later Dispose call passes the Interlocked check again.
                Volatile.Write(ref this.isDisposed, 0);
                pool.Return(this);
            }
            else
            {
                try
                {
                    DisposableUtil.Free(ref this.cachedDeviceContext, disposing);
                }
                finally
                {
                    // The field is cleared before the block goes back to NativeAllocPool, so this
                    // buffer no longer holds it.
                    var localPtr = this.ptr;
                    this.ptr = default;
                    NativeAllocPool.Instance.Return(localPtr);

                    // Only on explicit disposal, because on the finalizer path finalization is
                    // already under way.
                    if (disposing)
                    {
                        GC.SuppressFinalize(this);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike Dispose, ignores any pool and always frees. The device context is disposed, and
        /// the native block is disposed rather than returned to NativeAllocPool.
        /// </summary>
        internal void Destroy()
        {
            if (Interlocked.Exchange(ref this.isDisposed, 1) == 0)
            {
                try
                {
                    DisposableUtil.Free(ref this.cachedDeviceContext);
                }
                finally
                {
                    var localPtr = this.ptr;
                    this.ptr = default;
                    localPtr.Dispose();
                }

                GC.SuppressFinalize(this);
            }
        }

        internal void SetPool(BitmapBufferPool? pool)
        {
            if (pool is null)
            {
                Volatile.Write(ref this.pool, null);
            }
            else
            {
                // Sets the pool only if none is attached. Attaching any pool, even the same one,
                // to a buffer that already has one throws.
                var oldPool = Interlocked.CompareExchange(ref this.pool, pool, null);

                if (pool is not null && oldPool is not null)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public void InvalidateDeviceContext()
        {
            BitmapDeviceContextSourceImpl.InvalidateDeviceContext(ref this.cachedDeviceContext, ref this.cachedDeviceContextStride);
        }

        public unsafe IDeviceContext TryGetDeviceContextRef(
            IDirect2DFactory factory,
            in PixelFormat pixelFormat,
            void* buffer,
            SizeInt32 pixelSize,
            int bufferStride,
            nuint bufferSize)
        {
            // Passes the helper this buffer's own pointer and size alongside the caller's buffer
            // description, and passes the cache fields by reference so it can read and update the
            // cached context and stride.
            return BitmapDeviceContextSourceImpl.TryGetDeviceContextRef(
                this,
                ref this.cachedDeviceContext,
                ref this.cachedDeviceContextStride,
                this.ptr.Get(),
                this.Size,
                factory,
                in pixelFormat,
                buffer,
                pixelSize,
                bufferStride,
                bufferSize);
        }

        unsafe IDeviceContext IBitmapDeviceContextSourceRaw.TryGetDeviceContextRef(
            IDirect2DFactory factory,
            in PixelFormat pixelFormat,
            void* buffer,
            SizeInt32 pixelSize,
            int bufferStride,
            nuint bufferSize)
        {
            return this.TryGetDeviceContextRef(
                factory,
                in pixelFormat,
                buffer,
                pixelSize,
                bufferStride,
                bufferSize);
        }
    }
}
