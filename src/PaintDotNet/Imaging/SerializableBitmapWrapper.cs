/*
 * Turns a typed bitmap into five serialized values and back: width, height, the two resolution
 * components and one byte array of rows. GetObjectData writes the array through CopyPixels. The
 * deserialization constructor passes the values to Deserialize, which checks the array's length,
 * allocates a new bitmap and copies the rows into its stride. Every other member forwards to
 * InnerRef unchanged.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.Serialization;

namespace PaintDotNet.Imaging;

/// <summary>
/// A bitmap that can go through serialization (the managed-object clipboard formats): the wrapped
/// bitmap is written as its size, resolution and tightly packed pixel rows, and read back into a
/// newly allocated bitmap of the same pixel type. The wrapper owns the bitmap it is given and
/// disposes it with itself.
/// </summary>
[Serializable]
internal sealed class SerializableBitmapWrapper<TPixel>
    : ObjectRefProxy<IBitmap<TPixel>>,
      IBitmap<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    public SerializableBitmapWrapper(IBitmap<TPixel> bitmap)
        : base(bitmap, ObjectRefProxyOptions.AssumeOwnership)
    {
    }

    /// <summary>
    /// Called by the serializer; the bitmap is rebuilt before the base constructor runs, and the
    /// new wrapper takes ownership of it just as the public constructor does.
    /// </summary>
    private SerializableBitmapWrapper(SerializationInfo info, StreamingContext context)
        : base(Deserialize(info), ObjectRefProxyOptions.AssumeOwnership)
    {
    }

    public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        return this.InnerRef.Lock(rect, lockOptions);
    }

    IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        return ((IBitmap)this.InnerRef).Lock(rect, lockOptions);
    }

    public Vector2Double Resolution
    {
        get => InnerRef.Resolution;
        set => InnerRef.Resolution = value;
    }

    Vector2Double IBitmapSource.Resolution => ((IBitmapSource)this.InnerRef).Resolution;

    public PixelFormat PixelFormat => InnerRef.PixelFormat;

    public SizeInt32 Size => InnerRef.Size;

    public void SetPalette(IPalette palette)
    {
        InnerRef.SetPalette(palette);
    }

    public IPalette GetPalette()
    {
        return InnerRef.GetPalette();
    }

    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    private static unsafe IBitmap<TPixel> Deserialize(SerializationInfo info)
    {
        SizeInt32 size = new SizeInt32(info.GetInt32("width"), info.GetInt32("height"));
        Vector2Double resolution = new Vector2Double(info.GetDouble("dpiX"), info.GetDouble("dpiY"));
        byte[] pixels = (byte[])info.GetValue("pixels", typeof(byte[]))!;

        // Checked arithmetic throws OverflowException for a size that would overflow int; for
        // example, width 100 with a 4-byte pixel gives a 400-byte row.
        int srcStride = checked(size.Width * sizeof(TPixel));
        // A byte array of any other length is refused before allocating, so the copy below never
        // reads past the array: 400-byte rows and height 3 require exactly 1200 bytes.
        if (pixels.Length != checked(srcStride * size.Height))
        {
            throw new SerializationException("the pixel data does not match the bitmap's size");
        }

        ILockedBitmap<TPixel> bitmap = BitmapAllocator.Allocate<TPixel>(size, BitmapAllocationOptions.None);
        bitmap.Resolution = resolution;

        IBitmapLock bitmapLock = bitmap;
        byte* pDst = (byte*)bitmapLock.Buffer;
        // The allocated bitmap's stride may exceed the packed row width, so rows are copied one at
        // a time; the nint cast makes the row offset multiply in native width.
        int dstStride = bitmapLock.BufferStride;
        for (int y = 0; y < size.Height; ++y)
        {
            pixels.AsSpan(y * srcStride, srcStride).CopyTo(new Span<byte>(pDst + (nint)y * dstStride, srcStride));
        }

        return bitmap;
    }

    private protected override unsafe void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        IBitmap<TPixel> bitmap = this.InnerRef;
        SizeInt32 size = bitmap.Size;
        Vector2Double resolution = ((IBitmapSource)bitmap).Resolution;

        // Rows are packed with no padding whatever the bitmap's own stride, which is the layout
        // Deserialize expects.
        int stride = checked(size.Width * sizeof(TPixel));
        byte[] pixels = new byte[checked(stride * size.Height)];
        fixed (byte* pPixels = pixels)
        {
            // A null source rectangle asks CopyPixels for the whole bitmap.
            bitmap.CopyPixels(pPixels, stride, checked((uint)pixels.Length), null);
        }

        info.AddValue("width", size.Width);
        info.AddValue("height", size.Height);
        info.AddValue("dpiX", resolution.X);
        info.AddValue("dpiY", resolution.Y);
        info.AddValue("pixels", pixels);
        base.GetObjectData(info, context);
    }
}
