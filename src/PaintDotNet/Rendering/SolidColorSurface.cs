/*
 * Shares solid-color surfaces through a cache keyed by size and color. SolidColorSurfaceCache.Get
 * finds or creates a SolidColorSurface for each pixel type and wraps it in a RefHandle. Each
 * surface points Scan0 at a buffer from HomogenousBufferCache sized to width × height elements,
 * and holds that buffer's lock until it is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.MemoryManagement;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;

namespace PaintDotNet.Rendering
{
    internal static class SolidColorSurfaceCache
    {
        private sealed class Impl<TPixel>
            : LooseObjectRefCache<(SizeInt32 size, TPixel color), ISurfaceRef<TPixel>>
            where TPixel : unmanaged, INaturalPixelInfo
        {
            /// <summary>
            /// Each TPixel gets its own cache, since a generic static field exists separately per
            /// type argument.
            /// </summary>
            public static readonly Impl<TPixel> Instance = new();

            private Impl()
                : base($"{nameof(SolidColorSurfaceCache)}<{typeof(TPixel).Name}>", SoftReferenceAllocator.Instance, null)
            {
            }

            protected override ISurfaceRef<TPixel> CreateValue((SizeInt32 size, TPixel color) key)
            {
                return new SolidColorSurface<TPixel>(key.size, key.color);
            }
        }

        public static RefHandle<ISurfaceRef<TPixel>> Get<TPixel>(SizeInt32 size, TPixel color)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            var instance = SolidColorSurfaceCache.Impl<TPixel>.Instance;
            var key = (size, color);
            var result = instance.Get(key);
            return new RefHandle<ISurfaceRef<TPixel>>(result);
        }
    }

    internal sealed class SolidColorSurface<TPixel>
        : RefTrackedObject
        , ISurfaceRef<TPixel>
        , ISolidColorRenderer<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private SizeInt32 size;
        private TPixel color;
        private RefHandle<IBufferLock> bufferLock;
        private unsafe TPixel* pScan0;

        internal unsafe SolidColorSurface(SizeInt32 size, TPixel color)
        {
            this.size = size;
            this.color = color;

            // This is computed as long because width × height can exceed int.MaxValue. For
            // example, 50000 × 50000 = 2,500,000,000.
            long bufferSize = ((long)size.Width) * size.Height;
            this.bufferLock = HomogenousBufferCache.Get(color, bufferSize);
            this.pScan0 = (TPixel*)this.bufferLock.Ref.Address;

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The buffer lock is released before the base class finishes disposing.
            this.bufferLock.Dispose(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows are packed with no padding. For example, 100 pixels of 4 bytes give a stride of
        /// 400.
        /// </summary>
        public unsafe int Stride => this.size.Width * sizeof(TPixel);

        public unsafe TPixel* Scan0 => this.pScan0;

        public int Width => this.size.Width;

        public int Height => this.size.Height;

        public TPixel Color => this.color;

        public void Render(RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        {
            dst.Fill(this.color);
        }
    }
}
