/*
 * Wraps another bitmap source in a border of given widths. Create avoids the wrapper when there is
 * no padding, and the constructor validates the arguments and sets the padded size. OnCopyPixels
 * fills any requested region one row at a time: a left border, a middle copied straight from the
 * source, and a right border. The wrapper holds its own reference to the source until Dispose
 * releases it.
 */
using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// A source with a border around another: the source sits at (padLeft, padTop) and the border
/// pixels repeat the nearest edge pixel of the source (Clamp) or are zero (Zero).
/// </summary>
internal sealed class PaddedBitmapSource<TPixel>
    : BitmapSourceBase<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IBitmapSource<TPixel> source;
    private readonly BitmapExtendMode extendMode;
    /// <summary>
    /// Right and bottom pads are not stored; they only add to the size given to the base class.
    /// </summary>
    private readonly int padLeft;
    private readonly int padTop;

    public static IBitmapSource<TPixel> Create(
        IBitmapSource<TPixel> source,
        BitmapExtendMode extendMode,
        int padLeft,
        int padTop,
        int padRight,
        int padBottom)
    {
        // Even without padding the result is a new reference, so the caller disposes it the same
        // way in both cases; the constructor's argument checks are not reached on this path.
        if (padLeft == 0 && padTop == 0 && padRight == 0 && padBottom == 0)
        {
            return source.CreateRefT();
        }

        return new PaddedBitmapSource<TPixel>(source, extendMode, padLeft, padTop, padRight, padBottom);
    }

    /// <summary>
    /// The base size is computed with checked arithmetic, so a width or height past int.MaxValue
    /// throws OverflowException; e.g. width 100 with pads 2 and 3 gives 105.
    /// </summary>
    private PaddedBitmapSource(
        IBitmapSource<TPixel> source,
        BitmapExtendMode extendMode,
        int padLeft,
        int padTop,
        int padRight,
        int padBottom)
        : base(new SizeInt32(
            checked(source.Size.Width + padLeft + padRight),
            checked(source.Size.Height + padTop + padBottom)))
    {
        if (extendMode != BitmapExtendMode.Clamp && extendMode != BitmapExtendMode.Zero)
        {
            throw ExceptionUtil.InvalidEnumArgumentException(extendMode, nameof(extendMode));
        }

        ArgumentOutOfRangeException.ThrowIfNegative(padLeft);
        ArgumentOutOfRangeException.ThrowIfNegative(padTop);
        ArgumentOutOfRangeException.ThrowIfNegative(padRight);
        ArgumentOutOfRangeException.ThrowIfNegative(padBottom);

        this.source = source.CreateRefT();
        this.extendMode = extendMode;
        this.padLeft = padLeft;
        this.padTop = padTop;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    protected override unsafe void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
    {
        SizeInt32 sourceSize = source.Size;
        bool clamp = this.extendMode == BitmapExtendMode.Clamp;

        // The destination columns [x0, x1) lie over the source; the rest is border.
        int sx0 = srcOffset.X - this.padLeft;
        // Example: padLeft 2, srcOffset.X 0, dst width 10, source width 5 give sx0 = -2, x0 = 2
        // and x1 = 7, so columns 0-1 are border, 2-6 come from source columns 0-4, and 7-9 are
        // border; the lower bound of x0 keeps x1 >= x0.
        int x0 = Math.Clamp(-sx0, 0, dst.Width);
        int x1 = Math.Clamp(sourceSize.Width - sx0, x0, dst.Width);

        for (int y = 0; y < dst.Height; ++y)
        {
            RegionPtr<TPixel> dstRow = dst.SliceRows(y, 1);
            int sy = srcOffset.Y + y - this.padTop;
            if (sy < 0 || sy >= sourceSize.Height)
            {
                // In Zero mode, or when the source has no rows to clamp to, the whole row is
                // filled with default.
                if (!clamp || sourceSize.Height == 0)
                {
                    FillRow(dstRow, 0, dst.Width, default);
                    continue;
                }

                sy = Math.Clamp(sy, 0, sourceSize.Height - 1);
            }

            if (x1 > x0)
            {
                this.source.CopyPixels(dstRow.Slice(new RectInt32(x0, 0, x1 - x0, 1)), new Point2Int32(sx0 + x0, sy));
            }

            if (x0 > 0)
            {
                // The edge pixel is read once per row and repeated by FillRow instead of being
                // read for each border pixel.
                FillRow(dstRow, 0, x0, clamp ? ReadPixel(0, sy) : default);
            }

            if (x1 < dst.Width)
            {
                FillRow(dstRow, x1, dst.Width - x1, clamp ? ReadPixel(sourceSize.Width - 1, sy) : default);
            }
        }
    }

    private TPixel ReadPixel(int x, int y)
    {
        TPixel pixel = default;
        unsafe
        {
            // A 1x1 region over the local pixel, with stride sizeof(TPixel), lets the source copy
            // a single pixel into it.
            this.source.CopyPixels(new RegionPtr<TPixel>(&pixel, 1, 1, sizeof(TPixel)), new Point2Int32(x, y));
        }

        return pixel;
    }

    private static void FillRow(RegionPtr<TPixel> row, int x, int width, TPixel value)
    {
        for (int i = 0; i < width; ++i)
        {
            row[x + i, 0] = value;
        }
    }
}
