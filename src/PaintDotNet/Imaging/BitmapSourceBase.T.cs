using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// A bitmap source of one natural pixel type: the pixel format comes from TPixel, and subclasses
/// copy pixels into a typed region at an offset instead of into a raw buffer.
/// </summary>
public abstract class BitmapSourceBase<TPixel>
    : BitmapSourceBase,
      IBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    protected BitmapSourceBase(SizeInt32 size)
        : base(default(TPixel).PixelFormat, size)
    {
    }

    protected BitmapSourceBase(SizeInt32 size, Vector2Double resolution, IPalette? palette = null)
        : base(default(TPixel).PixelFormat, size, resolution, palette)
    {
    }

    /// <summary>
    /// Fills all of dst with the pixels of the rectangle of dst's size at srcOffset, which the
    /// caller has checked to lie inside the bitmap.
    /// </summary>
    protected abstract void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset);

    protected sealed override unsafe void OnCopyPixels(
        void* buffer,
        int bufferStride,
        uint bufferSize,
        RectInt32 srcRect)
    {
        SizeInt32 size = this.Size;
        if (srcRect.Width <= 0
            || srcRect.Height <= 0
            || srcRect.X < 0
            || srcRect.Y < 0
            || srcRect.Right > size.Width
            || srcRect.Bottom > size.Height)
        {
            throw new ArgumentOutOfRangeException(nameof(srcRect), $"{srcRect} is not inside the bitmap's bounds (0, 0, {size.Width}, {size.Height})");
        }

        // The last row needs only its pixels' bytes, not a full stride.
        uint requiredSize = BitmapUtil.GetBufferSizeChecked(srcRect.Width, srcRect.Height, bufferStride, sizeof(TPixel) * 8);
        if (bufferSize < requiredSize)
        {
            throw new ArgumentOutOfRangeException(nameof(bufferSize), $"{bufferSize:N0} < {requiredSize:N0}");
        }

        // The region's constructor checks the pointer and that the stride holds a row.
        RegionPtr<TPixel> dst = new RegionPtr<TPixel>(this, (TPixel*)buffer, srcRect.Size, bufferStride);
        this.OnCopyPixels(dst, srcRect.Location);
    }
}
