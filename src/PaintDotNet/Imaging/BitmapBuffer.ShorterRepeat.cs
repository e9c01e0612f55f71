/*
 * Wraps native memory rented from NativeAllocPool as a bitmap buffer that can cache a Direct2D
 * device context over that memory. Allocate rents the memory and builds the buffer. Once SetPool
 * attaches a BitmapBufferPool, Dispose or the finalizer hands the instance back to that pool
 * instead of freeing it, and clears isDisposed so it can be reused. Without a pool, disposal frees
 * the cached context and returns the memory to NativeAllocPool. Destroy disposes both regardless
 * of any pool.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Threading;
using PaintDotNet.Direct2D1;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed class BitmapBuffer
        : IDisposable
        , IIsDisposed
        , IBitmapDeviceContextSourceRaw
    {
        public static unsafe BitmapBuffer Allocate(nuint size, bool zeroFill)
        {
            var alloc = NativeAllocPool.Instance.Rent(size, zeroFill);

            // If constructing the buffer throws, the rented memory is disposed and the exception
            // rethrown; Detach runs only after the buffer exists.
            try
            {
                var buffer = new BitmapBuffer(alloc);
                alloc.Detach();
                return buffer;
            }
            catch (Exception)
            {
                alloc.Dispose();
                throw;
            }
        }

        private NativeAlloc ptr;
        private BitmapBufferPool? pool;

        private IDeviceContext? cachedDeviceContext;
        private int cachedDeviceContextStride;
        /// <summary>
        /// Nonzero once disposed. It is read and written with Volatile and Interlocked so that
        /// Dispose, Destroy and the finalizer agree on which call runs the cleanup.
        /// </summary>
        private int isDisposed;

        public unsafe void* Ptr => (void*)this.ptr;
        public nuint Size => ptr.Size;

        public bool IsDisposed => Volatile.Read(ref this.isDisposed) != 0;

        private BitmapBuffer(NativeAlloc ptr)
        {
            this.ptr = ptr;
        }

        ~BitmapBuffer()
        {
            Volatile.Write(ref this.isDisposed, 1);
            Dispose(false);
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref this.isDisposed, 1) == 0)
            {
                Dispose(true);
            }
        }

        private void Dispose(bool disposing)
        {
            // Exchange takes the pool and clears the field in one step, so only one disposal
            // returns the instance to the pool. A later disposal without a new SetPool frees it
            // instead.
            BitmapBufferPool? pool = Interlocked.Exchange(ref this.pool, null);

            if (pool is not null)
            {
                // On the finalizer thread the cached context is dropped without being disposed.
                // The object is re-registered so it can be finalized again if it is leaked after
                // reuse.
                if (!disposing)
                {
                    this.cachedDeviceContext = null;
                    GC.ReRegisterForFinalize(this);
                }

                // Clearing the flag makes the pooled instance live again, since Dispose and
                // IsDisposed both test it.
                Volatile.Write(ref this.isDisposed, 0);
                pool.Return(this);
                return;
            }

            try
            {
                DisposableUtil.Free(ref this.cachedDeviceContext, disposing);
            }
            finally
            {
                // This is in finally so the memory goes back to NativeAllocPool even if freeing
                // the device context throws.
                NativeAlloc ptr = this.ptr;
                this.ptr = default;
                NativeAllocPool.Instance.Return(ptr);

                if (disposing)
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        /// <summary>
        /// Disposes the memory outright rather than returning it to NativeAllocPool, and ignores
        /// any pool. The exchange lets only a call that finds the flag clear do this.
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
                    NativeAlloc ptr = this.ptr;
                    this.ptr = default;
                    ptr.Dispose();
                }

                GC.SuppressFinalize(this);
            }
        }

        internal void SetPool(BitmapBufferPool? pool)
        {
            if (pool is null)
            {
                Volatile.Write(ref this.pool, null);
                return;
            }

            // A pool is stored only while none is attached, and any second non-null pool throws,
            // even the same one. Passing null detaches unconditionally.
            var existingPool = Interlocked.CompareExchange(ref this.pool, pool, null);

            if (pool is not null && existingPool is not null)
            {
                throw new InvalidOperationException();
            }
        }

        public void InvalidateDeviceContext()
        {
            BitmapDeviceContextSourceImpl.InvalidateDeviceContext(ref this.cachedDeviceContext, ref this.cachedDeviceContextStride);
        }

        public unsafe IDeviceContext? TryGetDeviceContextRef(
            IDirect2DFactory factory,
            in PixelFormat pixelFormat,
            void* buffer,
            SizeInt32 pixelSize,
            int bufferStride,
            nuint bufferSize)
        {
            return BitmapDeviceContextSourceImpl.TryGetDeviceContextRef(
                this,
                ref this.cachedDeviceContext,
                ref this.cachedDeviceContextStride,
                (void*)this.ptr,
                this.Size,
                factory,
                in pixelFormat,
                buffer,
                pixelSize,
                bufferStride,
                bufferSize);
        }

        unsafe IDeviceContext? IBitmapDeviceContextSourceRaw.TryGetDeviceContextRef(
            IDirect2DFactory factory,
            in PixelFormat pixelFormat,
            void* buffer,
            SizeInt32 pixelSize,
            int bufferStride,
            nuint bufferSize)
        {
            return this.TryGetDeviceContextRef(factory, in pixelFormat, buffer, pixelSize, bufferStride, bufferSize);
        }
    }
}
