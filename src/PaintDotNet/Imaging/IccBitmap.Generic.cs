/*
 * Wraps a pixel bitmap together with an optional color profile. Size, format, resolution, pixel
 * copies, palette and locking all go to the wrapped bitmap, and the profile is held alongside. The
 * object also acts as a lock over the bitmap: buffer pointer, stride and size come from a held
 * lock object, while Lock calls on this object go to the bitmap and return fresh locks. The color
 * context is derived from the profile on first request and then cached. Window and clipper
 * requests each build a BitmapWindow with this object as parent, so windows read through these
 * same forwards.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.IO;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging;

internal sealed partial class IccBitmap<TPixel>
    : RefTrackedObject
    , IIccBitmap<TPixel>
    , IBitmapLock<TPixel>, IBitmapCreateWindow<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IBitmap<TPixel> bitmap;
    private IBitmapLock<TPixel> bitmapLock;
    private IColorProfile? colorProfile;
    private IColorContext? colorContext;

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.bitmap, disposing);
        DisposableUtil.Free(ref this.bitmapLock, disposing);
        DisposableUtil.Free(ref this.colorProfile, disposing);
        DisposableUtil.Free(ref this.colorContext, disposing);

        base.Dispose(disposing);
    }

    private protected override IObjectRefProxy? TryCreateProxy(
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {

        // Requests for any of these four plain bitmap interfaces are served by a proxy for
        // ILockedBitmap<TPixel>, so the proxy still exposes the lock members; every other
        // interface type is proxied as asked.
        bool isLockedBitmap =
            interfaceType == typeof(IBitmapSource)
            || interfaceType == typeof(IBitmapSource<TPixel>)
            || interfaceType == typeof(IBitmap<TPixel>)
            || interfaceType == typeof(ILockedBitmap);

        if (isLockedBitmap)
        {
            return base.TryCreateProxy(typeof(ILockedBitmap<TPixel>), proxyOptions);
        }
        else
        {
            return base.TryCreateProxy(interfaceType, proxyOptions);
        }
    }

    public IBitmapSource<TPixel> Source => bitmap;

    public IColorProfile? ColorProfile => this.colorProfile;

    IColorContext? IIccBitmapSource.ColorContext
    {
        get
        {
            // The context is cached after the first read; with no profile the cache stays null, so
            // each read repeats the lookup and returns null.
            var value = this.colorContext;
            if (value is null)
            {
                value = this.colorProfile?.GetColorContext();
                this.colorContext = value;
            }

            return value;
        }
    }

    public PixelFormat PixelFormat => bitmap.PixelFormat;

    public SizeInt32 Size => bitmap.Size;

    Vector2Double IBitmap.Resolution
    {
        get => bitmap.Resolution;
        set => bitmap.Resolution = value;
    }

    /// <summary>
    /// Read through the source interface of the bitmap, separately from the settable IBitmap
    /// resolution above.
    /// </summary>
    Vector2Double IBitmapSource.Resolution => ((IBitmapSource)this.bitmap).Resolution;

    // IBitmapLock<TPixel>
    public unsafe TPixel* Buffer => this.bitmapLock.Buffer;

    unsafe void* IBitmapLock.Buffer => ((IBitmapLock)this.bitmapLock).Buffer;

    public int BufferStride => bitmapLock.BufferStride;

    public nuint BufferSize => bitmapLock.BufferSize;

    /// <summary>
    /// Returns a new lock from the wrapped bitmap, not the lock this object holds for its own
    /// buffer members.
    /// </summary>
    public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        return this.bitmap.Lock(rect, lockOptions);
    }

    IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        return ((IBitmap)this.bitmap).Lock(rect, lockOptions);
    }

    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        bitmap.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    public IPalette GetPalette()
    {
        return bitmap.GetPalette();
    }

    public void SetPalette(IPalette palette)
    {
        bitmap.SetPalette(palette);
    }

    IBitmap<TPixel> IBitmapCreateWindow<TPixel>.CreateWindow(RectInt32 rect)
    {
        return new BitmapWindow<TPixel>(this, rect);
    }

    IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect)
    {
        return new BitmapWindow<TPixel>(this, rect);
    }

    IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 rect)
    {
        return new BitmapWindow<TPixel>(this, rect);
    }

    IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
    {
        return new BitmapWindow<TPixel>(this, rect);
    }

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}
