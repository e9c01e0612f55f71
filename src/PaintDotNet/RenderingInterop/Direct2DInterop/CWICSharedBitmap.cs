/*
 * Wraps caller-owned pixel memory as a WIC bitmap that COM clients can use. CreateInstance checks
 * its arguments, builds a SharedBitmap that holds the pointer and its metadata, and hands it to
 * CreateCcw, which wraps it in a BitmapCcw and queries the requested interface. BitmapCcw answers
 * size, format, resolution, palette and pixel-copy calls straight from that SharedBitmap. Lock
 * checks the rectangle, takes a read or write lock through SharedBitmap.TryLock, and wraps a
 * SharedBitmapLock in a BitmapLockCcw in the same way. Lock state lives in SharedBitmap under its
 * sync object, and the final release of a lock wrapper is what gives the lock back.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PointerToolkit;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.RenderingInterop.Direct2DInterop;

/// <summary>
/// The native layer's shared WIC bitmap: an IWICBitmap over memory that the caller owns (no copy is
/// made), which Windows' imaging component and Direct2D lock and draw into. It is a COM object of
/// the program's own, a COM callable wrapper like those of PaintDotNet.Interop (the wrapper
/// generator fills in its vtables and reference counting); its lock is a second wrapper that
/// unlocks on its final release.
/// </summary>
internal static unsafe partial class CWICSharedBitmap
{
    /// <summary>
    /// CLASS_E_NOAGGREGATION (winerror.h): the bitmap is not made as part of an aggregate.
    /// </summary>
    private const int CLASS_E_NOAGGREGATION = unchecked((int)0x80040110);

    public static HRESULT CreateInstance(
        IUnknown* pUnkOuter,
        uint width,
        uint height,
        double dpiX,
        double dpiY,
        Guid pixelFormat,
        Ptr pScan0,
        uint stride,
        uint bytesPerPixel,
        Guid riid,
        void** ppvObject)
    {
        // This check comes first because every later failure path writes null through ppvObject.
        if (ppvObject is null)
        {
            return E.E_POINTER;
        }

        *ppvObject = null;

        if (pUnkOuter is not null)
        {
            return CLASS_E_NOAGGREGATION;
        }

        // Every row must hold its pixels, and memory must be there unless the bitmap is empty.
        if (bytesPerPixel == 0
            || (ulong)width * bytesPerPixel > stride
            || (pScan0.Get() is null && width != 0 && height != 0))
        {
            // For example, a width of 100 at 4 bytes per pixel needs a stride of at least 400; the
            // product is formed in ulong so a large width cannot wrap around and slip past the
            // check.
            return E.E_INVALIDARG;
        }

        // Only the pointer is kept, so the memory must stay valid for as long as the bitmap or any
        // of its locks is in use; Palette starts null, so CopyPalette reports no palette until
        // SetPalette runs.
        var bitmap = new SharedBitmap(width, height, dpiX, dpiY, pixelFormat, (byte*)pScan0.Get(), stride, bytesPerPixel);
        return CreateCcw<BitmapCcw, SharedBitmap>(bitmap, &riid, ppvObject);
    }

    /// <summary>
    /// Both the bitmap and its locks go through here; on every failure path the object is disposed,
    /// so a lock taken by Lock is released again.
    /// </summary>
    private static HRESULT CreateCcw<TCcw, T>(T @object, Guid* riid, void** ppvObject)
        where TCcw : unmanaged, IUnknown.Interface, IComCallableWrapper<T>
        where T : class
    {
        TCcw* pCcw = ComObject.TryAllocComObject<TCcw>().Detach();
        // A null pointer means the wrapper could not be allocated.
        if (pCcw is null)
        {
            (@object as IDisposable)?.Dispose();
            return E.E_OUTOFMEMORY;
        }

        // The wrapper owns the object: its final release disposes it (a lock unlocks then).
        HRESULT hr = pCcw->Initialize(null, @object, disposeObject: true);
        if (hr.FAILED)
        {
            // No reference has been counted yet, so the wrapper's memory is freed directly rather
            // than released.
            ComObject.FreeComObject(ref *pCcw);
            (@object as IDisposable)?.Dispose();
            return hr;
        }

        // The count starts at zero; the reference taken here is dropped after the query, so a
        // failed query frees the wrapper again.
        pCcw->AddRef();
        // A successful query adds its own reference, so the count goes 1, 2, then back to 1 after
        // Release, and that last reference belongs to the caller.
        hr = pCcw->QueryInterface(riid, ppvObject);
        pCcw->Release();
        return hr;
    }

    /// <summary>
    /// The rectangle asked for, or the whole bitmap for null; E_INVALIDARG when it leaves the bitmap.
    /// </summary>
    private static bool TryGetRect(SharedBitmap bitmap, WICRect* prc, out WICRect rect)
    {
        // The bitmap's unsigned size is cast to int here.
        rect = prc is null
            ? new WICRect { X = 0, Y = 0, Width = (int)bitmap.Width, Height = (int)bitmap.Height }
            : *prc;

        // The sums are done in long so that X + Width cannot overflow int; on a bitmap 100 wide, X
        // 90 with Width 10 passes and Width 11 fails.
        return rect.X >= 0
            && rect.Y >= 0
            && rect.Width >= 0
            && rect.Height >= 0
            && (long)rect.X + rect.Width <= bitmap.Width
            && (long)rect.Y + rect.Height <= bitmap.Height;
    }

    private class SharedBitmap
    {
        private readonly object sync = new object();

        // Read locks held, or -1 while the one write lock is held.
        private int lockCount;

        public SharedBitmap(uint width, uint height, double dpiX, double dpiY, Guid pixelFormat, byte* pScan0, uint stride, uint bytesPerPixel)
        {
            this.Width = width;
            this.Height = height;
            this.DpiX = dpiX;
            this.DpiY = dpiY;
            this.PixelFormat = pixelFormat;
            this.Scan0 = pScan0;
            this.Stride = stride;
            this.BytesPerPixel = bytesPerPixel;
        }

        public uint Width { get; }
        public uint Height { get; }
        public double DpiX { get; set; }
        public double DpiY { get; set; }
        public Guid PixelFormat { get; }
        public byte* Scan0 { get; }
        public uint Stride { get; }
        public uint BytesPerPixel { get; }
        public uint[]? Palette { get; set; }

        /// <summary>
        /// The offset is y times Stride plus x times BytesPerPixel: with stride 400 and 4 bytes per
        /// pixel, (2, 3) lies 1208 bytes past Scan0. Coordinates are not checked here, and callers
        /// pass rectangles already checked by TryGetRect.
        /// </summary>
        public byte* GetPixelAddress(int x, int y) => this.Scan0 + ((nuint)(uint)y * this.Stride) + ((nuint)(uint)x * this.BytesPerPixel);

        /// <summary>
        /// Any number of read locks at once, or one write lock alone, as WIC's own bitmaps allow.
        /// </summary>
        public bool TryLock(bool write)
        {
            lock (this.sync)
            {
                // A held write lock (-1) blocks every request, and a write request also fails
                // while any read lock is held.
                if (this.lockCount < 0 || (write && this.lockCount > 0))
                {
                    return false;
                }

                // For example, two readers leave the count at 2, and a write attempt fails until
                // both have unlocked.
                this.lockCount = write ? -1 : this.lockCount + 1;
                return true;
            }
        }

        public void Unlock(bool write)
        {
            lock (this.sync)
            {
                // A write lock is only ever held alone, so releasing it resets the count to 0;
                // releasing a read lock subtracts one.
                this.lockCount = write ? 0 : this.lockCount - 1;
            }
        }
    }

    private sealed class SharedBitmapLock : IDisposable
    {
        private SharedBitmap? bitmap;

        public SharedBitmapLock(SharedBitmap bitmap, WICRect rect, bool write)
        {
            this.bitmap = bitmap;
            this.Bitmap = bitmap;
            this.Rect = rect;
            this.IsWrite = write;
        }

        public SharedBitmap Bitmap { get; }
        public WICRect Rect { get; }
        public bool IsWrite { get; }

        public void Dispose()
        {
            // The field is cleared before unlocking, so a second Dispose does nothing and cannot
            // release someone else's lock.
            SharedBitmap? bitmap = this.bitmap;
            this.bitmap = null;
            bitmap?.Unlock(this.IsWrite);
        }
    }

    [ComCallableWrapperImpl<IWICBitmap, SharedBitmap>]
    private unsafe partial struct BitmapCcw
        : IWICBitmap.Interface
    {
        /// <summary>
        /// This reports the whole bitmap's size, whatever rectangles are locked.
        /// </summary>
        public HRESULT GetSize(uint* puiWidth, uint* puiHeight)
        {
            if (puiWidth is null || puiHeight is null)
            {
                return E.E_INVALIDARG;
            }

            SharedBitmap bitmap = GetObject();
            *puiWidth = bitmap.Width;
            *puiHeight = bitmap.Height;
            return S.S_OK;
        }

        public HRESULT GetPixelFormat(Guid* pPixelFormat)
        {
            if (pPixelFormat is null)
            {
                return E.E_INVALIDARG;
            }

            *pPixelFormat = GetObject().PixelFormat;
            return S.S_OK;
        }

        public HRESULT GetResolution(double* pDpiX, double* pDpiY)
        {
            if (pDpiX is null || pDpiY is null)
            {
                return E.E_INVALIDARG;
            }

            SharedBitmap bitmap = GetObject();
            *pDpiX = bitmap.DpiX;
            *pDpiY = bitmap.DpiY;
            return S.S_OK;
        }

        public HRESULT SetResolution(double dpiX, double dpiY)
        {
            SharedBitmap bitmap = GetObject();
            // The new values are not checked, and later GetResolution calls see them.
            bitmap.DpiX = dpiX;
            bitmap.DpiY = dpiY;
            return S.S_OK;
        }

        public HRESULT CopyPalette(IWICPalette* pIPalette)
        {
            if (pIPalette is null)
            {
                return E.E_INVALIDARG;
            }

            uint[]? colors = GetObject().Palette;
            if (colors is null)
            {
                return HRESULT.WINCODEC_ERR_PALETTEUNAVAILABLE;
            }

            fixed (uint* pColors = colors)
            {
                // The array is pinned only for the duration of this call.
                return pIPalette->InitializeCustom(pColors, (uint)colors.Length);
            }
        }

        public HRESULT SetPalette(IWICPalette* pIPalette)
        {
            if (pIPalette is null)
            {
                return E.E_INVALIDARG;
            }

            uint count;
            HRESULT hr = pIPalette->GetColorCount(&count);
            if (hr.FAILED)
            {
                return hr;
            }

            // The palette is read in two steps: first its count, then up to that many colors into
            // a new array.
            uint[] colors = new uint[count];
            uint actual = 0;
            fixed (uint* pColors = colors)
            {
                hr = pIPalette->GetColors(count, pColors, &actual);
            }

            if (hr.FAILED)
            {
                return hr;
            }

            // Only the entries actually returned are kept, so a count of 256 with 16 returned
            // stores a 16-entry array; any earlier palette is replaced.
            GetObject().Palette = colors.AsSpan(0, (int)Math.Min(actual, count)).ToArray();
            return S.S_OK;
        }

        public HRESULT CopyPixels(WICRect* prc, uint cbStride, uint cbBufferSize, byte* pbBuffer)
        {
            SharedBitmap bitmap = GetObject();
            if (pbBuffer is null || !TryGetRect(bitmap, prc, out WICRect rect))
            {
                return E.E_INVALIDARG;
            }

            // An empty rectangle succeeds before the stride and size checks and leaves the buffer
            // untouched.
            if (rect.Width == 0 || rect.Height == 0)
            {
                return S.S_OK;
            }

            // For example, a rectangle 10 pixels wide at 4 bytes per pixel copies 40 bytes per
            // row.
            ulong rowBytes = (ulong)(uint)rect.Width * bitmap.BytesPerPixel;
            if (cbStride < rowBytes)
            {
                return E.E_INVALIDARG;
            }

            // The last row needs only rowBytes rather than a full stride: 3 rows with stride 64
            // and 40-byte rows fit in 64 × 2 + 40 = 168 bytes.
            if ((ulong)cbStride * (uint)(rect.Height - 1) + rowBytes > cbBufferSize)
            {
                return HRESULT.WINCODEC_ERR_INSUFFICIENTBUFFER;
            }

            // Rows are copied one at a time because the bitmap's stride and the caller's stride
            // can differ.
            for (int y = 0; y < rect.Height; ++y)
            {
                Buffer.MemoryCopy(
                    bitmap.GetPixelAddress(rect.X, rect.Y + y),
                    pbBuffer + ((nuint)(uint)y * cbStride),
                    rowBytes,
                    rowBytes);
            }

            return S.S_OK;
        }

        public HRESULT Lock(WICRect* prcLock, uint flags, IWICBitmapLock** ppILock)
        {
            if (ppILock is null)
            {
                return E.E_INVALIDARG;
            }

            *ppILock = null;

            SharedBitmap bitmap = GetObject();
            // If both the Read and Write flags are set, a write lock is taken.
            bool write = (flags & (uint)WICBitmapLockFlags.WICBitmapLockWrite) != 0;
            // A request with neither flag set is rejected.
            if ((flags & (uint)(WICBitmapLockFlags.WICBitmapLockRead | WICBitmapLockFlags.WICBitmapLockWrite)) == 0
                || !TryGetRect(bitmap, prcLock, out WICRect rect))
            {
                return E.E_INVALIDARG;
            }

            // A conflicting lock makes this call fail at once rather than wait.
            if (!bitmap.TryLock(write))
            {
                return WINCODEC_ERR_ALREADYLOCKED;
            }

            // From here the wrapper owns the lock, and its final release, or a failure inside
            // CreateCcw, disposes it and unlocks the bitmap.
            var bitmapLock = new SharedBitmapLock(bitmap, rect, write);
            Guid iid = __uuidof<IWICBitmapLock>();
            return CreateCcw<BitmapLockCcw, SharedBitmapLock>(bitmapLock, &iid, (void**)ppILock);
        }
    }

    [ComCallableWrapperImpl<IWICBitmapLock, SharedBitmapLock>]
    private unsafe partial struct BitmapLockCcw
        : IWICBitmapLock.Interface
    {
        /// <summary>
        /// This reports the locked rectangle's size, not the bitmap's.
        /// </summary>
        public HRESULT GetSize(uint* puiWidth, uint* puiHeight)
        {
            if (puiWidth is null || puiHeight is null)
            {
                return E.E_INVALIDARG;
            }

            WICRect rect = GetObject().Rect;
            *puiWidth = (uint)rect.Width;
            *puiHeight = (uint)rect.Height;
            return S.S_OK;
        }

        public HRESULT GetStride(uint* pcbStride)
        {
            if (pcbStride is null)
            {
                return E.E_INVALIDARG;
            }

            *pcbStride = GetObject().Bitmap.Stride;
            return S.S_OK;
        }

        /// <summary>
        /// The locked rectangle's first pixel, and the bytes from it to the end of its last row.
        /// </summary>
        public HRESULT GetDataPointer(uint* pcbBufferSize, byte** ppbData)
        {
            if (pcbBufferSize is null || ppbData is null)
            {
                return E.E_INVALIDARG;
            }

            SharedBitmapLock bitmapLock = GetObject();
            SharedBitmap bitmap = bitmapLock.Bitmap;
            WICRect rect = bitmapLock.Rect;
            *ppbData = bitmap.GetPixelAddress(rect.X, rect.Y);
            *pcbBufferSize = rect.Width == 0 || rect.Height == 0
                ? 0
                : checked((bitmap.Stride * (uint)(rect.Height - 1)) + ((uint)rect.Width * bitmap.BytesPerPixel));
            return S.S_OK;
        }

        /// <summary>
        /// The lock reports its bitmap's pixel format.
        /// </summary>
        public HRESULT GetPixelFormat(Guid* pPixelFormat)
        {
            if (pPixelFormat is null)
            {
                return E.E_INVALIDARG;
            }

            *pPixelFormat = GetObject().Bitmap.PixelFormat;
            return S.S_OK;
        }
    }
}
