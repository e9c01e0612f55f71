using System;
using System.Drawing;
using CommunityToolkit.HighPerformance;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging;

/// <summary>
/// Provides extension methods for <see cref="IPixelSource"/>.
/// </summary>
internal static class PixelSourceExtensions
{
    /// <summary>
    /// Gets the pixel at the specified <paramref name="x"/> and <paramref name="y"/> coordinate.
    /// </summary>
    /// <typeparam name="TPixel">The pixel type.</typeparam>
    /// <param name="source">The source to get the pixel from.</param>
    /// <param name="x">The X-coordinate of the pixel to get.</param>
    /// <param name="y">The Y-coordinate of the pixel to get.</param>
    /// <returns>The pixel at the specifid location.</returns>
    /// <remarks>
    /// Accessing individual pixels via this method is very slow. Only use it for one-off pixel retrievals.
    /// If you need to access more than a few pixels, then you should create a <see cref="RegionPtr{TPixel}" /> via
    /// <see cref="CopyPixels{TPixel}(IPixelSource, RegionPtr{TPixel})" />.
    /// </remarks>
    public static unsafe TPixel GetPixelSlow<TPixel>(
        this IPixelSource source,
        int x,
        int y)
            where TPixel : unmanaged, INaturalPixelInfo
    {
        // Copies a 1x1 rectangle straight into the local pixel, with the stride equal to the pixel
        // size. Coordinates outside the source are handled by the source itself.
        TPixel result = default;
        Rectangle rect = new Rectangle(x, y, 1, 1);

        source.CopyPixels(
            rect,
            sizeof(TPixel),
            Span.Create(ref result, 1).AsBytes());

        return result;
    }

    /// <summary>
    /// Wraps an <see cref="IPixelSource"/> as an <see cref="IBitmapSource{TPixel}"/>.
    /// </summary>
    /// <typeparam name="TPixel">The naitive pixel type.</typeparam>
    /// <param name="source">The <see cref="IPixelSource"/> to wrap.</param>
    /// <returns>An <see cref="IBitmapSource{TPixel}"/> that uses <paramref name="source"/> as its underlying source.</returns>
    /// <remarks>
    /// The <see cref="IPixelSource.Format"/> property is used as the pixel format.
    /// </remarks>
    public static IBitmapSource<TPixel> AsBitmapSource<TPixel>(this IPixelSource source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return new PixelSourceAsBitmapSource<TPixel>(source);
    }

    /// <inheritdoc cref="AsBitmapSource(IPixelSource, in PixelFormat)" />
    /// <remarks>The <see cref="IPixelSource.Format"/> property is used as the pixel format.</remarks>
    public static IBitmapSource AsBitmapSource(this IPixelSource source)
    {
        PixelFormat pixelFormat = source.Format;
        return source.AsBitmapSource(in pixelFormat);
    }

    /// <summary>
    /// Wraps an <see cref="IPixelSource"/> as an <see cref="IBitmapSource"/>.
    /// </summary>
    /// <param name="source">The <see cref="IPixelSource"/> to wrap.</param>
    /// <param name="pixelFormat">The pixel format to use.</param>
    /// <returns>
    /// An <see cref="IBitmapSource"/> that uses <paramref name="source"/> as its underlying source. and has
    /// <see cref="IBitmapSource.PixelFormat"/> a value of <paramref name="pixelFormat"/>.
    /// </returns>
    public static IBitmapSource AsBitmapSource(this IPixelSource source, in PixelFormat pixelFormat)
    {
        return new PixelSourceAsBitmapSource(source, pixelFormat);
    }

    /// <summary>
    /// <inheritdoc cref="CopyPixels{TPixel}(IPixelSource, RegionPtr{TPixel}, Point2Int32)" path="/summary/node()" />
    /// <br />
    /// Specifically, this method calls <see cref="CopyPixels{TPixel}(IPixelSource, RegionPtr{TPixel}, Point2Int32)"/>
    /// with an <paramref name="renderOffset"/> of (0, 0).
    /// </summary>
    /// <typeparam name="TPixel"><inheritdoc cref="CopyPixels{TPixel}(IPixelSource, RegionPtr{TPixel}, Point2Int32)" path="/typeparam" /></typeparam>
    /// <param name="source"><inheritdoc cref="CopyPixels{TPixel}(IPixelSource, RegionPtr{TPixel}, Point2Int32)" path="/param[@name='source']" /></param>
    /// <param name="dst"><inheritdoc cref="CopyPixels{TPixel}(IPixelSource, RegionPtr{TPixel}, Point2Int32)" path="/param[@name='dst']" /></param>
    public static void CopyPixels<TPixel>(this IPixelSource source, RegionPtr<TPixel> dst)
        where TPixel : unmanaged
    {
        source.CopyPixels(dst, Point2Int32.Zero);
    }

    /// <summary>
    /// <inheritdoc cref="CopyPixels(IPixelSource, RegionPtr{byte}, Point2Int32)" path="/summary/node()" />
    /// <br />
    /// The portion of <paramref name="source"/> to copy is located at <paramref name="renderOffset"/>
    /// and is of size <c><paramref name="dst"/>.Size</c>.
    /// </summary>
    /// <typeparam name="TPixel"><inheritdoc cref="CopyPixels(IPixelSource, RegionPtr{byte}, Point2Int32)" path="/typeparam" /></typeparam>
    /// <param name="source"><inheritdoc cref="CopyPixels(IPixelSource, RegionPtr{byte}, Point2Int32)" path="/param[@name='source']" /></param>
    /// <param name="dst"><inheritdoc cref="CopyPixels(IPixelSource, RegionPtr{byte}, Point2Int32)" path="/param[@name='dst']" /></param>
    /// <param name="renderOffset"><inheritdoc cref="CopyPixels(IPixelSource, RegionPtr{byte}, Point2Int32)" path="/param[@name='renderOffset']" /></param>
    public static unsafe void CopyPixels<TPixel>(this IPixelSource source, RegionPtr<TPixel> dst, Point2Int32 renderOffset)
        where TPixel : unmanaged
    {
        // Span lengths are int, so only buffers under int.MaxValue bytes can be copied in one
        // call.
        if (dst.BufferSize < int.MaxValue)
        {
            source.CopyPixels(
                new Rectangle((Point)renderOffset, (Size)dst.Size),
                dst.Stride,
                Span.Create((byte*)dst.Ptr, checked((int)dst.BufferSize)));
        }
        else
        {
            // Large buffers are copied in bands of at most maxStep rows, each fitting an int-sized
            // span. For example, with maxStep 1000 and height 2500, the bands are rows 0–999,
            // 1000–1999 and 2000–2499.
            int maxStep = BitmapUtil.GetLargeCopyHeight(dst.Stride);
            int y = 0;

            while (y < dst.Height)
            {
                // The last band is clamped to the remaining rows.
                int yMax = Math.Min(dst.Height, y + maxStep);

                RegionPtr<TPixel> dstSlice = dst.SliceRows(y, yMax - y);

                source.CopyPixels(
                    new Rectangle(renderOffset.X, renderOffset.Y + y, dstSlice.Width, dstSlice.Height),
                    dst.Stride,
                    Span.Create((byte*)dstSlice.Ptr, checked((int)dstSlice.BufferSize)));

                y += maxStep;
            }
        }
    }

    /// <summary>
    /// Cancellation is checked only before each CopyPixels call, so a copy already under way runs
    /// to completion.
    /// </summary>
    public static IPixelSource WithCancellation(this IPixelSource source, ICancellationToken cancelToken)
    {
        return new CancellablePixelSource(source, cancelToken);
    }

    private sealed class CancellablePixelSource
        : IPixelSource
    {
        private readonly IPixelSource source;
        private readonly ICancellationToken cancelToken;

        public Guid Format => this.source.Format;
        public int Width => this.source.Width;
        public int Height => this.source.Height;

        public CancellablePixelSource(IPixelSource source, ICancellationToken cancelToken)
        {
            this.source = source;
            this.cancelToken = cancelToken;
        }

        public void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
        {
            // Throws before any pixels are read, so the buffer is left untouched when the token is
            // cancelled.
            cancelToken.ThrowIfCancellationRequested();
            this.source.CopyPixels(sourceArea, cbStride, buffer);
        }
    }
}
