/*
 * Hands out surfaces whose pixel memory comes from a BitmapBufferPool: each Allocate call creates
 * a PooledBitmap over the pool and wraps it in an adapter that exposes it as an ISurfaceRef. The
 * wrapper owns the bitmap and frees it when disposed, while its Stride, Scan0, Width and Height
 * forward to the bitmap.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Rendering
{
    internal sealed class PooledSurfaceAllocator<TPixel>
        : ISurfaceAllocator<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private sealed class BitmapAsSurfaceWrapper
            : RefTrackedObject, ISurfaceRef<TPixel>
        {
            private ILockedBitmap<TPixel>? bitmap;

            public BitmapAsSurfaceWrapper(ILockedBitmap<TPixel> bitmapTakeOwnershipOf)
            {
                this.bitmap = bitmapTakeOwnershipOf;
            }

            protected override void Dispose(bool disposing)
            {
                // The wrapper is the bitmap's only holder here, so disposing the returned surface
                // reference is what frees the bitmap.
                DisposableUtil.Free(ref bitmap, disposing);
                base.Dispose(disposing);
            }

            public int Stride => bitmap!.BufferStride;

            public unsafe TPixel* Scan0 => bitmap!.Buffer;

            public int Width => bitmap!.Size.Width;

            public int Height => bitmap!.Size.Height;
        }

        private readonly BitmapBufferPool bufferPool;

        /// <summary>
        /// Without arguments, allocations draw on the shared pool.
        /// </summary>
        public PooledSurfaceAllocator()
            : this(BitmapBufferPool.Shared)
        {
        }

        /// <summary>
        /// Creates a private pool from the two log2 values instead of using the shared one.
        /// </summary>
        public PooledSurfaceAllocator(int minBufferSizeLog2, int maxBufferSizeLog2)
        {
            this.bufferPool = new BitmapBufferPool(minBufferSizeLog2, maxBufferSizeLog2);
        }

        public PooledSurfaceAllocator(BitmapBufferPool bufferPool)
        {
            this.bufferPool = bufferPool;
        }

        public ISurfaceRef<TPixel> Allocate(SizeInt32 size, BitmapAllocationOptions options = BitmapAllocationOptions.None)
        {
            var pooledBitmap = new PooledBitmap<TPixel>(size, this.bufferPool, options);

            ISurfaceRef<TPixel> result = new BitmapAsSurfaceWrapper(pooledBitmap);

            return result;
        }
    }
}
