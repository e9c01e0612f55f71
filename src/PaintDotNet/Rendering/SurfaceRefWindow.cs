/*
 * Exposes a rectangle of a surface as a surface in its own right. It holds a reference to the base
 * surface and a RegionPtr into its pixels, so Scan0, Stride and Size describe the window while the
 * memory belongs to the base. Disposing frees the reference and clears the region. Locks on the
 * whole window return another reference to the window, and smaller locks wrap a slice.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.MemoryManagement;
using System;

namespace PaintDotNet.Rendering
{
    // ISurface wrapper that can reference a sub-region of ISurface
    internal sealed partial class SurfaceRefWindow<TPixel>
        : RefTrackedObject
        , ISurfaceRefWindow<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// This is an owned reference to the underlying surface, freed in Dispose.
        /// </summary>
        private ISurfaceRef<TPixel> baseSurfaceRef;
        private RegionPtr<TPixel> window;
        private readonly Point2Int32 offset;

        public int Width => this.window.Width;
        public int Height => this.window.Height;
        public Point2Int32 Offset => this.offset;

        public int Stride => this.window.Stride;

        public unsafe TPixel* Scan0 => this.window.Ptr;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.baseSurfaceRef, disposing);
            this.window = default;
            base.Dispose(disposing);
        }

        /// <summary>
        /// srcOffset is relative to the window's corner. For example, (10, 5) with a 4×4 dst copies
        /// columns 10..13 of rows 5..8.
        /// </summary>
        public void Render(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            this.window.Slice(srcOffset, dst.Size).CopyTo(dst);
        }

        Vector2Double IBitmap.Resolution
        {
            get => new Vector2Double(96, 96);
            set => throw new NotSupportedException();
        }

        public SizeInt32 Size => this.window.Size;

        Vector2Double IBitmapSource.Resolution => new Vector2Double(96, 96);

        unsafe TPixel* IBitmapLock<TPixel>.Buffer => this.Scan0;

        SizeInt32 IBitmapLock.Size => this.window.Size;

        unsafe void* IBitmapLock.Buffer => this.Scan0;
        int IBitmapLock.BufferStride => this.Stride;
        /// <summary>
        /// checked makes a buffer larger than uint.MaxValue bytes throw OverflowException instead
        /// of wrapping.
        /// </summary>
        uint IBitmapLock.BufferSize => checked((uint)this.window.BufferSize);

        private unsafe IBitmapLock<TPixel> LockImpl(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            _ = BitmapUtil.GetBufferSizeChecked<TPixel>(this.window.Size, this.Stride); // this call will check for overflows

            // The window already implements IBitmapLock<TPixel>, so a full lock is just a new
            // reference to it. A partial lock passes this as the owner of the slice.
            if (rect == this.Bounds())
            {
                return this.CreateRef<IBitmapLock<TPixel>>();
            }

            RegionPtr<TPixel> slice = this.window.Slice(rect);
            return new SharedBitmapLock<TPixel>(
                this,
                slice.Size,
                slice.Ptr,
                slice.Stride,
                checked((uint)slice.BufferSize));
        }

        IBitmapLock<TPixel> IBitmap<TPixel>.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            return this.LockImpl(rect, lockOptions);
        }

        IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            return this.LockImpl(rect, lockOptions);
        }

        void IBitmap.SetPalette(IPalette palette)
        {
            throw new NotSupportedException();
        }

        IPalette? IBitmapSource.GetPalette()
        {
            return null;
        }

        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            // The caller's buffer and optional rectangle become a destination region and offset,
            // so the copy reuses Render.
            var (dst, srcOffset) = BitmapUtil.GetRegionForCopyPixels<TPixel>(this.Size, pBuffer, bufferStride, bufferSize, in srcRect);
            this.Render(dst, srcOffset);
        }

        /// <summary>
        /// Nested windows and clippers are new SurfaceRefWindow objects built over this window.
        /// </summary>
        IBitmap<TPixel> IBitmapCreateWindow<TPixel>.CreateWindow(RectInt32 rect)
        {
            return new SurfaceRefWindow<TPixel>(this, rect);
        }

        IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect)
        {
            return new SurfaceRefWindow<TPixel>(this, rect);
        }

        IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 rect)
        {
            return new SurfaceRefWindow<TPixel>(this, rect);
        }

        IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
        {
            return new SurfaceRefWindow<TPixel>(this, rect);
        }
    }
}
