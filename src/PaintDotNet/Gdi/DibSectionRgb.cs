/*
 * Wraps a GDI DIB section as an RGB bitmap whose pixels can be read, locked and drawn through a
 * Direct2D device context. The constructor asks GDI for a top-down, uncompressed bitmap sized to
 * the pixel type, and keeps the handle and the pixel pointer GDI returns. Reads go through Region,
 * which describes that buffer with the padded row stride, and locks are slices of it. A device
 * context over the same memory is created on demand and cached, together with the stride it was
 * made for. Dispose drops that context before deleting the bitmap, because deleting the bitmap
 * frees the memory the context points into.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Gdi
{
    internal sealed partial class DibSectionRgb<TPixel>
        : BitmapSourceBase<TPixel>, ILockedBitmap<TPixel>, IBitmap<TPixel>, IBitmapLock<TPixel>, IBitmapDeviceContextSource, IBitmapDeviceContextSourceRaw
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private HBITMAP hBitmap;
        private unsafe TPixel* pBuffer;
        private readonly SizeInt32 size;

        /// <summary>
        /// Cached device context and the stride it was created with; both are passed by ref to
        /// BitmapDeviceContextSourceImpl, which decides whether to reuse them.
        /// </summary>
        private IDeviceContext? cachedDeviceContext;
        private int cachedDeviceContextStride = 0;

        public unsafe DibSectionRgb(SizeInt32 size)
            : base(size)
        {
            this.size = size;

            BITMAPINFO bmi = default;
            bmi.bmiHeader.biSize = (uint)sizeof(BITMAPINFOHEADER);
            bmi.bmiHeader.biWidth = size.Width;
            // A negative height makes the DIB top-down, so row 0 is the first row in memory and
            // Region can step forward by BufferStride.
            bmi.bmiHeader.biHeight = -size.Height;
            bmi.bmiHeader.biPlanes = 1;
            // Bits per pixel come from the pixel struct's size, e.g. a 4-byte pixel gives 32.
            bmi.bmiHeader.biBitCount = (ushort)(sizeof(TPixel) * 8);
            bmi.bmiHeader.biCompression = TerraFX.Interop.Windows.Windows.BI_RGB;

            void* pBuffer = null;
            hBitmap = TerraFX.Interop.Windows.Windows.CreateDIBSection(HDC.NULL, &bmi, TerraFX.Interop.Windows.Windows.DIB_RGB_COLORS, &pBuffer, HANDLE.NULL, 0);

            // On failure the error code is read right away, before any other call can overwrite
            // it; the throw leaves pBuffer unset.
            if (hBitmap == HBITMAP.NULL)
            {
                int lastError = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("CreateDIBSection returned NULL", lastError);
            }

            // GDI owns this memory; it stays valid only until DeleteObject runs in Dispose.
            this.pBuffer = (TPixel*)pBuffer;
        }

        protected override unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                // When disposing, the cached context is invalidated first, while the buffer it
                // renders into still exists.
                InvalidateDeviceContext();
            }
            else
            {
                // During finalization the cached device context may already have been
                // finalized itself, so it is only dropped here, not disposed.
                cachedDeviceContext = null;
            }

            // The pointer is cleared before the bitmap is deleted, so no code reads through it
            // after the memory is released.
            this.pBuffer = default;

            if (this.hBitmap != HBITMAP.NULL)
            {
                TerraFX.Interop.Windows.Windows.DeleteObject((HGDIOBJ)this.hBitmap);
                hBitmap = HBITMAP.NULL;
            }

            base.Dispose(disposing);
        }

        public static implicit operator HBITMAP(DibSectionRgb<TPixel> dib) => dib.hBitmap;

        public nint HBitmap => (nint)this.hBitmap;

        private unsafe RegionPtr<TPixel> Region => new RegionPtr<TPixel>(this, this.pBuffer, this.size, this.BufferStride);

        Vector2Double IBitmap.Resolution
        {
            get
            {
                // Resolution is fixed at 96 DPI and cannot be set.
                return new Vector2Double(96.0, 96.0);
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public unsafe TPixel* Buffer
        {
            get
            {
                return this.pBuffer;
            }
        }

        unsafe void* IBitmapLock.Buffer => this.Buffer;

        public unsafe int BufferStride
        {
            get
            {
                // Rows are width times pixel size, padded to a multiple of four bytes as GDI
                // requires; checked throws on overflow for very wide images.
                return checked((this.size.width * sizeof(TPixel) + 3) & ~3);
            }
        }

        public nuint BufferSize
        {
            get
            {
                return BitmapUtil.GetBufferSize<TPixel>(this.Size, this.BufferStride);
            }
        }

        public unsafe IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            // Locking the whole image hands out a new reference to this object, which is itself an
            // IBitmapLock; any other rectangle gets a SharedBitmapLock over a slice of the same
            // buffer.
            if (rect.Location.IsZero && rect.Size == this.Size)
            {
                return this.CreateRef<IBitmapLock<TPixel>>();
            }
            else
            {
                RegionPtr<TPixel> subRegion = this.Region.Slice(rect);
                return new SharedBitmapLock<TPixel>(this, subRegion.Size, subRegion.Ptr, subRegion.Stride, checked((uint)subRegion.BufferSize));
            }
        }

        IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        {
            return Lock(rect, lockOptions);
        }

        public void SetPalette(IPalette palette)
        {
            throw new NotSupportedException();
        }

        protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            // Slices the source area at srcOffset to the size of dst, so dst sets how much is
            // copied.
            var subRegion = this.Region.Slice(srcOffset, dst.Size);
            subRegion.CopyTo(dst);
        }

        unsafe IDeviceContext? IBitmapDeviceContextSource.TryGetDeviceContextRef(IDirect2DFactory factory, in PixelFormat pixelFormat)
        {
            return TryGetDeviceContextRef(factory, in pixelFormat, this.pBuffer, this.size, this.BufferStride, this.BufferSize);
        }

        /// <summary>
        /// Passes this bitmap's own buffer and size next to the caller's buffer description, so the
        /// shared implementation can work with both.
        /// </summary>
        private unsafe IDeviceContext? TryGetDeviceContextRef(IDirect2DFactory factory, in PixelFormat pixelFormat, void* buffer, SizeInt32 pixelSize, int bufferStride, nuint bufferSize)
        {
            return BitmapDeviceContextSourceImpl.TryGetDeviceContextRef(this, ref this.cachedDeviceContext, ref this.cachedDeviceContextStride, this.pBuffer, this.BufferSize, factory, in pixelFormat, buffer, pixelSize, bufferStride, bufferSize);
        }

        unsafe IDeviceContext IBitmapDeviceContextSourceRaw.TryGetDeviceContextRef(IDirect2DFactory factory, in PixelFormat pixelFormat, void* buffer, SizeInt32 pixelSize, int bufferStride, nuint bufferSize)
        {
            // The null-forgiving operator only changes the declared type; a null from the shared
            // implementation is still returned as null.
            return TryGetDeviceContextRef(factory, in pixelFormat, buffer, pixelSize, bufferStride, bufferSize)!;
        }

        private void InvalidateDeviceContext()
        {
            BitmapDeviceContextSourceImpl.InvalidateDeviceContext(ref this.cachedDeviceContext, ref this.cachedDeviceContextStride);
        }

        void IBitmapDeviceContextSourceRaw.InvalidateDeviceContext()
        {
            InvalidateDeviceContext();
        }
    }
}
