/*
 * Base for bitmap sources in which every pixel is the same color. Copying fills the destination
 * with Color. A clip rect is checked against the bounds before a derived class builds the clipped
 * source through OnCreateClipper.
 */
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

internal abstract partial class SolidColorBitmapSource<TPixel>
    : BitmapSourceBase<TPixel>,
      ISolidColorBitmapSource<TPixel>,
      IBitmapSourceCreateClipper<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    public TPixel Color { get; }

    /// <summary>
    /// Resolution defaults to 96 by 96.
    /// </summary>
    public SolidColorBitmapSource(SizeInt32 size, TPixel color)
        : this(size, color, new Vector2Double(96, 96))
    {
    }

    public SolidColorBitmapSource(SizeInt32 size, TPixel color, Vector2Double resolution)
        : base(size, resolution, palette: null)
    {
        this.Color = color;
    }

    protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
    {
        // srcOffset is ignored because every position holds the same color.
        dst.Fill(this.Color);
    }

    public IBitmapSource<TPixel> CreateClipper(RectInt32 rect)
    {
        var bounds = new RectInt32(Point2Int32.Zero, Size);
        // Any rect reaching outside (0, 0) to Size is rejected, such as a 10x10 rect at (5, 5) on
        // an 8x8 source. As a result, OnCreateClipper only ever receives rects within bounds.
        if (!bounds.Contains(rect))
        {
            throw new ArgumentOutOfRangeException(nameof(rect));
        }

        return OnCreateClipper(rect);
    }

    /// <summary>
    /// Both explicit interface forms go through the public CreateClipper, so neither skips the
    /// bounds check.
    /// </summary>
    IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 rect) => CreateClipper(rect);

    IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect) => CreateClipper(rect);

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
}
