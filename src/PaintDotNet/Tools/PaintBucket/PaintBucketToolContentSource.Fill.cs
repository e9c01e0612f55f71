using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.PaintBucket;

/// <summary>
/// The fill itself: the content is the brush (solid or hatched) over the whole canvas, and the
/// mask is the stencil of the pixels the fill reaches. The stencil is made once, on first use: the
/// pixels of the sample source whose colour is within the tolerance of the origin pixel's colour,
/// either those joined to the origin through such pixels (local flood mode, four neighbours) or all
/// of them (global), within the clipping mask of the changes. The listener hears when the stencil
/// starts being made and when it is done (or cancelled).
/// </summary>
internal sealed partial class PaintBucketToolContentSource
{
    private IBitmapSource<ColorBgra32>? sampleSource;
    private readonly PaintBucketToolChanges changes;
    private readonly LegacyFillBrush brush;
    private IBitmapSource<ColorBgra32>? brushSource;
    private readonly LazyResult<IBitmapSource<ColorAlpha8>> lazyStencil;
    private Action<PaintBucketToolChanges>? onBusyCallback;
    private Action<PaintBucketToolChanges>? onFinishedOrCancelledCallback;

    protected override unsafe void OnCopyPixels(
        RegionPtr<ColorBgra32> dstContent,
        RegionPtr<ColorAlpha8>? dstMask,
        Point2Int32 renderOffset)
    {
        ThrowIfCancellationRequested();
        this.brushSource!.CopyPixels(
            dstContent.Ptr,
            dstContent.Stride,
            (uint)((long)dstContent.Stride * dstContent.Height),
            new RectInt32(renderOffset, new SizeInt32(dstContent.Width, dstContent.Height)));

        ThrowIfCancellationRequested();
        RegionPtr<ColorAlpha8> mask = dstMask!.Value;
        this.lazyStencil.Value.CopyPixels(
            mask.Ptr,
            mask.Stride,
            (uint)((long)mask.Stride * mask.Height),
            new RectInt32(renderOffset, new SizeInt32(mask.Width, mask.Height)));

        ThrowIfCancellationRequested();
    }

    private IBitmapSource<ColorAlpha8> CreateMaskSource()
    {
        this.onBusyCallback?.Invoke(this.changes);

        try
        {
            return new StencilSource(this.Size, CreateStencil());
        }
        finally
        {
            this.onFinishedOrCancelledCallback?.Invoke(this.changes);
        }
    }

    private unsafe byte[] CreateStencil()
    {
        SizeInt32 size = this.Size;
        int width = size.Width;
        int height = size.Height;
        byte[] stencil = new byte[width * height];
        Point2Double origin = this.changes.OriginPointFloor;
        int originX = (int)origin.X;
        int originY = (int)origin.Y;

        if (originX < 0 || originY < 0 || originX >= width || originY >= height)
        {
            return stencil;
        }

        ColorBgra32[] samples = new ColorBgra32[width * height];

        fixed (ColorBgra32* pSamples = samples)
        {
            this.sampleSource!.CopyPixels(pSamples, width * sizeof(ColorBgra32), (uint)(samples.Length * sizeof(ColorBgra32)), new RectInt32(0, 0, width, height));
        }

        ThrowIfCancellationRequested();

        bool[]? allowed = GetAllowedPixels(width, height);

        if (allowed is not null && !allowed[(originY * width) + originX])
        {
            return stencil;
        }

        ColorBgra32 seed = samples[(originY * width) + originX];
        float tolerance = this.changes.Tolerance;
        ToleranceAlphaMode alphaMode = this.changes.ToleranceAlphaMode;

        bool Matches(int index) =>
            (allowed is null || allowed[index]) && IsWithinTolerance(seed, samples[index], tolerance, alphaMode);

        if (this.changes.FloodMode == FloodMode.Global)
        {
            for (int i = 0; i < samples.Length; ++i)
            {
                if (Matches(i))
                {
                    stencil[i] = 255;
                }
            }

            return stencil;
        }

        // Local: scanlines of matching pixels joined to the origin, each pixel visited once.
        Stack<(int x, int y)> pending = new();
        pending.Push((originX, originY));

        while (pending.Count > 0)
        {
            (int x, int y) = pending.Pop();
            int row = y * width;

            if (stencil[row + x] != 0 || !Matches(row + x))
            {
                continue;
            }

            int left = x;
            while (left > 0 && stencil[row + left - 1] == 0 && Matches(row + left - 1))
            {
                --left;
            }

            int right = x;
            while (right < width - 1 && stencil[row + right + 1] == 0 && Matches(row + right + 1))
            {
                ++right;
            }

            for (int i = left; i <= right; ++i)
            {
                stencil[row + i] = 255;

                if (y > 0 && stencil[row - width + i] == 0)
                {
                    pending.Push((i, y - 1));
                }

                if (y < height - 1 && stencil[row + width + i] == 0)
                {
                    pending.Push((i, y + 1));
                }
            }

            ThrowIfCancellationRequested();
        }

        return stencil;
    }

    /// <summary>
    /// The pixels inside the changes' clipping mask; null when there is no selection (all are).
    /// </summary>
    private bool[]? GetAllowedPixels(int width, int height)
    {
        GeometryList? clippingMask = this.changes.ClippingMask;

        if (clippingMask is null || clippingMask.IsEmpty)
        {
            return null;
        }

        bool[] allowed = new bool[width * height];

        foreach (RectInt32 scan in clippingMask.GetPixelScans(new RectInt32(0, 0, width, height)))
        {
            for (int y = scan.Y; y < scan.Y + scan.Height; ++y)
            {
                Array.Fill(allowed, true, (y * width) + scan.X, scan.Width);
            }
        }

        return allowed;
    }

    /// <summary>
    /// Whether <paramref name="color"/> is within <paramref name="tolerance"/> (0 to 1) of
    /// <paramref name="seed"/>: the distance of their four channels, as a fraction of the largest
    /// distance there can be, is at most the tolerance (so 0 takes only the seed's colour, 1 takes
    /// every colour). In Premultiplied mode the blue, green and red are weighted by each colour's
    /// alpha first.
    /// </summary>
    internal static bool IsWithinTolerance(ColorBgra32 seed, ColorBgra32 color, float tolerance, ToleranceAlphaMode alphaMode)
    {
        double sb = seed.B, sg = seed.G, sr = seed.R;
        double cb = color.B, cg = color.G, cr = color.R;

        if (alphaMode == ToleranceAlphaMode.Premultiplied)
        {
            double sa = seed.A / 255.0;
            double ca = color.A / 255.0;
            sb *= sa; sg *= sa; sr *= sa;
            cb *= ca; cg *= ca; cr *= ca;
        }

        double db = sb - cb;
        double dg = sg - cg;
        double dr = sr - cr;
        double da = seed.A - color.A;
        double distance = Math.Sqrt((db * db) + (dg * dg) + (dr * dr) + (da * da)) / (255.0 * 2.0);
        return distance <= tolerance;
    }

    /// <summary>
    /// The stencil as a bitmap: 255 where the fill reaches, 0 elsewhere.
    /// </summary>
    private sealed class StencilSource(SizeInt32 size, byte[] stencil)
        : BitmapSourceBase<ColorAlpha8>(size)
    {
        protected override unsafe void OnCopyPixels(RegionPtr<ColorAlpha8> dst, Point2Int32 srcOffset)
        {
            int width = this.Size.Width;

            for (int y = 0; y < dst.Height; ++y)
            {
                byte* pRow = (byte*)dst.Ptr + ((long)y * dst.Stride);
                int start = ((srcOffset.Y + y) * width) + srcOffset.X;
                new ReadOnlySpan<byte>(stencil, start, dst.Width).CopyTo(new Span<byte>(pRow, dst.Width));
            }
        }
    }
}
