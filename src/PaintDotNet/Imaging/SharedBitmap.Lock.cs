using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class SharedBitmap
{
    /// <summary>
    /// A lock on the full bounds is a new reference to this bitmap; a lock on a part of it is a view
    /// of the same memory starting at the rectangle's first byte, which keeps this bitmap alive.
    /// </summary>
    protected override unsafe IBitmapLock LockImpl(RectInt32 rect, BitmapLockOptions options)
    {
        RectInt32 bounds = new RectInt32(Point2Int32.Zero, this.Size);
        if (rect == bounds)
        {
            return this.CreateRef<IBitmapLock>();
        }

        if (!bounds.Contains(rect))
        {
            ExceptionUtil.ThrowArgumentException();
        }

        int bitsPerPixel = this.pixelFormat.GetBitsPerPixel();
        int bufferStride = this.BufferStride;
        nuint bufferSize = BitmapUtil.GetBufferSize(rect.Size, bufferStride, bitsPerPixel);
        byte* pRect = (byte*)this.Buffer + ((long)rect.Y * bufferStride) + (((long)rect.X * bitsPerPixel) >> 3);
        return new SharedBitmapLock(this, rect.Size, pRect, bufferStride, bufferSize, in this.pixelFormat);
    }
}
