/*
 * Builds resizing and parallel renderers for BGRA images. Each public factory picks a filter and
 * wraps the source in a ResizeRenderer. On its first Render call, ResizeRenderer renders the whole
 * source and resamples it once into a cached array; every later call copies the requested window
 * out of that array. ParallelRenderer splits a destination into tiles and calls the inner Render
 * on them concurrently; around a ResizeRenderer, all the tiles share the one cached resize.
 */
using PaintDotNet.Imaging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PaintDotNet.Rendering;

/// <summary>
/// Resizing renderers over <see cref="ColorBgra"/> images, one per resampling filter, and the
/// parallel rendering of any renderer. The resizers weigh the source pixels in premultiplied alpha,
/// separably (rows, then columns); with a gamma-correction profile they blend in linear light
/// through the sRGB curve.
/// </summary>
internal static class RendererBgraExtensions
{
    /// <summary>
    /// Always blends gamma-encoded values: each destination pixel takes a single source pixel with
    /// weight 1, so there is nothing to blend in linear light.
    /// </summary>
    public static IRenderer<ColorBgra> ResizeNearestNeighbor(IRenderer<ColorBgra> source, SizeInt32 newSize)
        => new ResizeRenderer(source, newSize, ResampleFilter.NearestNeighbor, null);

    public static IRenderer<ColorBgra> ResizeLinearLowQuality(IRenderer<ColorBgra> source, SizeInt32 newSize, IColorProfile? gammaCorrectionProfile)
        => new ResizeRenderer(source, newSize, ResampleFilter.LinearFixedSupport, gammaCorrectionProfile);

    public static IRenderer<ColorBgra> ResizeLinear(IRenderer<ColorBgra> source, SizeInt32 newSize, IColorProfile? gammaCorrectionProfile)
        => new ResizeRenderer(source, newSize, ResampleFilter.Linear, gammaCorrectionProfile);

    public static IRenderer<ColorBgra> ResizeCubic(IRenderer<ColorBgra> source, SizeInt32 newSize, IColorProfile? gammaCorrectionProfile)
        => new ResizeRenderer(source, newSize, ResampleFilter.CatmullRom, gammaCorrectionProfile);

    public static IRenderer<ColorBgra> ResizeCubicSmooth(IRenderer<ColorBgra> source, SizeInt32 newSize, IColorProfile? gammaCorrectionProfile)
        => new ResizeRenderer(source, newSize, ResampleFilter.BSpline, gammaCorrectionProfile);

    public static IRenderer<ColorBgra> ResizeLanczos3(IRenderer<ColorBgra> source, SizeInt32 newSize, IColorProfile? gammaCorrectionProfile)
        => new ResizeRenderer(source, newSize, ResampleFilter.Lanczos3, gammaCorrectionProfile);

    /// <summary>
    /// Fant's area averaging: each destination pixel is the mean of the source area it covers.
    /// </summary>
    public static IRenderer<ColorBgra> ResizeFant(IRenderer<ColorBgra> source, SizeInt32 newSize, IColorProfile? gammaCorrectionProfile)
        => new ResizeRenderer(source, newSize, ResampleFilter.Box, gammaCorrectionProfile);

    public static IRenderer<ColorBgra> ResizeSuperSampling(IRenderer<ColorBgra> source, SizeInt32 newSize, IColorProfile? gammaCorrectionProfile)
        => new ResizeRenderer(source, newSize, ResampleFilter.Box, gammaCorrectionProfile);

    /// <summary>
    /// Area averaging when shrinking, linear when enlarging.
    /// </summary>
    public static IRenderer<ColorBgra> ResizeAdaptiveFast(IRenderer<ColorBgra> source, SizeInt32 newSize, IColorProfile? gammaCorrectionProfile)
        => new ResizeRenderer(source, newSize, IsShrinking(source, newSize) ? ResampleFilter.Box : ResampleFilter.Linear, gammaCorrectionProfile);

    /// <summary>
    /// Lanczos when shrinking, cubic when enlarging.
    /// </summary>
    public static IRenderer<ColorBgra> ResizeAdaptiveSharp(IRenderer<ColorBgra> source, SizeInt32 newSize, IColorProfile? gammaCorrectionProfile)
        => new ResizeRenderer(source, newSize, IsShrinking(source, newSize) ? ResampleFilter.Lanczos3 : ResampleFilter.CatmullRom, gammaCorrectionProfile);

    /// <summary>
    /// Renders the destination in parts on the thread pool: squarish tiles or full-width slices.
    /// The pixels are the same as the renderer's own.
    /// </summary>
    public static IRenderer<ColorBgra> Parallelize(this IRenderer<ColorBgra> renderer, TilingStrategy tilingStrategy)
        => new ParallelRenderer(renderer, tilingStrategy);

    /// <summary>
    /// Compares pixel counts as long so that large sizes cannot overflow int; 100x100 to 200x40
    /// counts as shrinking (8000 &lt; 10000) even though the width grows.
    /// </summary>
    private static bool IsShrinking(IRenderer<ColorBgra> source, SizeInt32 newSize)
        => (long)newSize.Width * newSize.Height < (long)source.Width * source.Height;

    /// <summary>
    /// LinearFixedSupport and Linear share one kernel and differ only in whether the kernel widens
    /// when shrinking.
    /// </summary>
    private enum ResampleFilter
    {
        NearestNeighbor,
        Box,
        LinearFixedSupport,
        Linear,
        CatmullRom,
        BSpline,
        Lanczos3,
    }

    private sealed class ParallelRenderer(IRenderer<ColorBgra> inner, TilingStrategy tilingStrategy)
        : IRenderer<ColorBgra>
    {
        public int Width => inner.Width;

        public int Height => inner.Height;

        public void Render(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
        {
            // A slice is about a quarter of one processor's share of the rows, at least 1 row; a
            // tile is a square of about a quarter of one processor's share of the area, at least
            // 16 pixels wide. With 8 processors and 1000x1000 pixels this gives 31-row slices or
            // 176-pixel tiles.
            int tileEdge = tilingStrategy == TilingStrategy.HorizontalSlices
                ? Math.Max(1, dst.Height / (4 * Environment.ProcessorCount))
                : Math.Max(16, (int)Math.Sqrt((double)dst.Width * dst.Height / (4 * Environment.ProcessorCount)));
            int tileWidth = tilingStrategy == TilingStrategy.HorizontalSlices ? dst.Width : tileEdge;
            // Ceiling division: 1000 pixels in 176-pixel tiles make 6 columns, the last of them
            // only 120 pixels wide.
            int columns = (dst.Width + tileWidth - 1) / tileWidth;
            int rows = (dst.Height + tileEdge - 1) / tileEdge;

            // Parallel.For returns only when every tile is finished, and it gathers exceptions
            // from the tiles into an AggregateException. Each index maps row-major to a tile that
            // is clipped at the right and bottom edges, and the offset moves by the tile's corner
            // so that the inner renderer draws the matching part.
            Parallel.For(0, columns * rows, i =>
            {
                int x = (i % columns) * tileWidth;
                int y = (i / columns) * tileEdge;
                RectInt32 tile = new(x, y, Math.Min(tileWidth, dst.Width - x), Math.Min(tileEdge, dst.Height - y));
                inner.Render(dst.Slice(tile), new Point2Int32(renderOffset.X + x, renderOffset.Y + y));
            });
        }
    }

    private sealed unsafe class ResizeRenderer
        : IRenderer<ColorBgra>
    {
        private readonly IRenderer<ColorBgra> source;
        private readonly SizeInt32 newSize;
        private readonly ResampleFilter filter;
        private readonly bool linearLight;
        /// <summary>
        /// ExecutionAndPublication makes concurrent Render calls, such as those from
        /// ParallelRenderer, run Resize only once and share its array.
        /// </summary>
        private readonly Lazy<ColorBgra[]> result;

        public ResizeRenderer(IRenderer<ColorBgra> source, SizeInt32 newSize, ResampleFilter filter, IColorProfile? gammaCorrectionProfile)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(newSize.Width);
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(newSize.Height);

            this.source = source;
            this.newSize = newSize;
            this.filter = filter;
            // Only whether a profile was given matters; its contents are never read.
            this.linearLight = gammaCorrectionProfile is not null;
            this.result = new Lazy<ColorBgra[]>(Resize, LazyThreadSafetyMode.ExecutionAndPublication);
        }

        public int Width => this.newSize.Width;

        public int Height => this.newSize.Height;

        public void Render(RegionPtr<ColorBgra> dst, Point2Int32 renderOffset)
        {
            // The first call does the whole resize, whatever the size of dst.
            ColorBgra[] pixels = this.result.Value;
            // Clipped so that a window reaching past the right or bottom edge copies only the
            // pixels that exist.
            int width = Math.Min(dst.Width, this.newSize.Width - renderOffset.X);
            int height = Math.Min(dst.Height, this.newSize.Height - renderOffset.Y);

            for (int y = 0; y < height; ++y)
            {
                // The row address uses the byte stride, because dst rows may be padded beyond
                // width pixels.
                ColorBgra* dstRow = (ColorBgra*)((byte*)dst.Ptr + ((nint)y * dst.Stride));
                new ReadOnlySpan<ColorBgra>(pixels, ((renderOffset.Y + y) * this.newSize.Width) + renderOffset.X, width)
                    .CopyTo(new Span<ColorBgra>(dstRow, width));
            }
        }

        private ColorBgra[] Resize()
        {
            int srcWidth = this.source.Width;
            int srcHeight = this.source.Height;
            int dstWidth = this.newSize.Width;
            int dstHeight = this.newSize.Height;

            ColorBgra[] src = new ColorBgra[srcWidth * srcHeight];

            fixed (ColorBgra* pSrc = src)
            {
                // The source is rendered whole, from offset zero, into one contiguous buffer whose
                // stride is exactly one row; fixed pins the array while the source writes through
                // the pointer.
                this.source.Render(new RegionPtr<ColorBgra>(pSrc, srcWidth, srcHeight, srcWidth * sizeof(ColorBgra)), Point2Int32.Zero);
            }

            // Premultiplied channels: B, G, R (in linear light when asked) times alpha, and alpha.
            float[] premultiplied = new float[src.Length * 4];

            // Premultiplying keeps the colour of transparent pixels out of the blend: averaging
            // opaque white with transparent black gives colour 0.5 and alpha 0.5, which
            // unpremultiplies to white at half alpha, not grey.
            for (int i = 0; i < src.Length; ++i)
            {
                ColorBgra c = src[i];
                float a = c.A / 255f;
                premultiplied[(4 * i) + 0] = ToWorking(c.B) * a;
                premultiplied[(4 * i) + 1] = ToWorking(c.G) * a;
                premultiplied[(4 * i) + 2] = ToWorking(c.R) * a;
                premultiplied[(4 * i) + 3] = a;
            }

            (int Start, float[] Weights)[] columns = GetWeights(srcWidth, dstWidth);
            (int Start, float[] Weights)[] rows = GetWeights(srcHeight, dstHeight);

            // Rows first: srcHeight rows of dstWidth pixels.
            float[] horizontal = new float[srcHeight * dstWidth * 4];

            // Each axis gets its weights only once. This pass reads source rows and adds into
            // horizontal, which starts zeroed, so += accumulates from 0.
            for (int y = 0; y < srcHeight; ++y)
            {
                for (int x = 0; x < dstWidth; ++x)
                {
                    (int start, float[] weights) = columns[x];
                    int o = 4 * ((y * dstWidth) + x);

                    for (int k = 0; k < weights.Length; ++k)
                    {
                        // GetWeights keeps start + k within 0..srcWidth - 1, so s stays inside
                        // this source row.
                        int s = 4 * ((y * srcWidth) + start + k);
                        float w = weights[k];
                        horizontal[o + 0] += premultiplied[s + 0] * w;
                        horizontal[o + 1] += premultiplied[s + 1] * w;
                        horizontal[o + 2] += premultiplied[s + 2] * w;
                        horizontal[o + 3] += premultiplied[s + 3] * w;
                    }
                }
            }

            ColorBgra[] dst = new ColorBgra[dstWidth * dstHeight];
            Span<float> sum = stackalloc float[4];

            for (int y = 0; y < dstHeight; ++y)
            {
                (int start, float[] weights) = rows[y];

                for (int x = 0; x < dstWidth; ++x)
                {
                    sum.Clear();

                    for (int k = 0; k < weights.Length; ++k)
                    {
                        // The vertical pass reads the horizontal buffer, whose rows are dstWidth
                        // pixels wide.
                        int s = 4 * (((start + k) * dstWidth) + x);
                        float w = weights[k];
                        sum[0] += horizontal[s + 0] * w;
                        sum[1] += horizontal[s + 1] * w;
                        sum[2] += horizontal[s + 2] * w;
                        sum[3] += horizontal[s + 3] * w;
                    }

                    // Kernels with negative lobes can push alpha outside 0..1; colour is then
                    // divided by alpha to undo the premultiplication, and FromWorking clamps any
                    // overshoot.
                    float a = Math.Clamp(sum[3], 0f, 1f);
                    // Zero alpha gives the fully transparent default pixel instead of a division
                    // by zero.
                    dst[(y * dstWidth) + x] = a <= 0f
                        ? default
                        : ColorBgra.FromBgra(FromWorking(sum[0] / a), FromWorking(sum[1] / a), FromWorking(sum[2] / a), (byte)Math.Round(a * 255f));
                }
            }

            return dst;
        }

        /// <summary>
        /// For each destination index, the first source index and the normalized weights of the
        /// source pixels from there on.
        /// </summary>
        private (int Start, float[] Weights)[] GetWeights(int srcLength, int dstLength)
        {
            double scale = (double)srcLength / dstLength;
            var result = new (int Start, float[] Weights)[dstLength];

            for (int i = 0; i < dstLength; ++i)
            {
                if (this.filter == ResampleFilter.NearestNeighbor)
                {
                    // Maps the centre of destination pixel i to a source index: with 5 source and
                    // 2 destination pixels (scale 2.5), i = 0 takes 1.25, giving 1, and i = 1
                    // takes 3.75, giving 3; Min guards the last index.
                    result[i] = (Math.Min(srcLength - 1, (int)((i + 0.5) * scale)), [1f]);
                    continue;
                }

                if (this.filter == ResampleFilter.Box && scale >= 1)
                {
                    // The share of each source pixel in the span [i * scale, (i + 1) * scale).
                    double left = i * scale;
                    double right = (i + 1) * scale;
                    int first = (int)Math.Floor(left);
                    // With scale 2.5 and i = 1, the span is [2.5, 5.0), first is 2 and last is 4,
                    // and the weights are 0.5, 1 and 1 over 2.5, that is 0.2, 0.4 and 0.4, which
                    // sum to 1. When enlarging, Box takes the kernel path below.
                    int last = Math.Min(srcLength - 1, (int)Math.Ceiling(right) - 1);
                    float[] boxWeights = new float[last - first + 1];

                    for (int s = first; s <= last; ++s)
                    {
                        boxWeights[s - first] = (float)((Math.Min(right, s + 1) - Math.Max(left, s)) / scale);
                    }

                    result[i] = (first, boxWeights);
                    continue;
                }

                // Shrinking widens the kernel by the scale, so that it filters out what the
                // smaller image cannot hold; the fixed-support linear filter does not.
                double widen = this.filter == ResampleFilter.LinearFixedSupport ? 1 : Math.Max(1, scale);
                double support = Support(this.filter) * widen;
                // Source coordinate of the destination pixel's centre, with the centres of source
                // pixels at integers.
                double center = ((i + 0.5) * scale) - 0.5;
                // start and end are the first and last integers strictly inside center +/-
                // support. When Linear enlarges by two, i = 0 has center -0.25 and both start and
                // end become 0, so the edge pixel is repeated.
                int start = Math.Max(0, (int)Math.Floor(center - support) + 1);
                int end = Math.Min(srcLength - 1, (int)Math.Ceiling(center + support) - 1);

                if (end < start)
                {
                    // The open range can hold no integer, as with a box of support 0.5 centred
                    // exactly on 0.5; the nearest index is then used.
                    start = end = Math.Clamp((int)Math.Round(center), 0, srcLength - 1);
                }

                float[] weights = new float[end - start + 1];
                double total = 0;

                for (int s = start; s <= end; ++s)
                {
                    // Dividing the distance by widen stretches the kernel; its height does not
                    // matter because the weights are normalized below.
                    double w = Kernel(this.filter, (s - center) / widen);
                    weights[s - start] = (float)w;
                    total += w;
                }

                if (total == 0)
                {
                    // When all the weights are zero, the nearest sample takes the whole weight so
                    // that the pixel is not left at zero.
                    weights.AsSpan().Clear();
                    weights[Math.Clamp((int)Math.Round(center) - start, 0, weights.Length - 1)] = 1f;
                }
                else
                {
                    for (int k = 0; k < weights.Length; ++k)
                    {
                        // The normalized weights sum to 1, so a uniform row stays uniform and an
                        // opaque area keeps alpha 1, up to rounding.
                        weights[k] = (float)(weights[k] / total);
                    }
                }

                result[i] = (start, weights);
            }

            return result;
        }

        private static double Support(ResampleFilter filter) => filter switch
        {
            ResampleFilter.Box => 0.5,
            ResampleFilter.LinearFixedSupport or ResampleFilter.Linear => 1,
            ResampleFilter.CatmullRom or ResampleFilter.BSpline => 2,
            ResampleFilter.Lanczos3 => 3,
            _ => 0.5,
        };

        private static double Kernel(ResampleFilter filter, double x)
        {
            x = Math.Abs(x);

            switch (filter)
            {
                case ResampleFilter.Box:
                    return x <= 0.5 ? 1 : 0;

                case ResampleFilter.LinearFixedSupport:
                case ResampleFilter.Linear:
                    return x < 1 ? 1 - x : 0;

                case ResampleFilter.CatmullRom:
                    // Catmull-Rom has b = 0 and c = 0.5: its value is 1 at x = 0 and 0 at x = 1,
                    // so at scale 1 it gives back the source unchanged.
                    return Cubic(x, 0, 0.5);

                case ResampleFilter.BSpline:
                    // B-spline has b = 1 and c = 0: its value is 4/6 at x = 0 and 1/6 at x = 1, so
                    // it smooths even at scale 1.
                    return Cubic(x, 1, 0);

                case ResampleFilter.Lanczos3:
                    // This is sinc(x) * sinc(x / 3) written out, since sin(pi x)/(pi x) times
                    // sin(pi x / 3)/(pi x / 3) equals this expression; at x == 0 the limit 1 is
                    // returned, which avoids 0/0.
                    return x == 0 ? 1 : x < 3 ? 3 * Math.Sin(Math.PI * x) * Math.Sin(Math.PI * x / 3) / (Math.PI * Math.PI * x * x) : 0;

                default:
                    return 0;
            }
        }

        // The Mitchell-Netravali family of cubics with parameters b and c.
        private static double Cubic(double x, double b, double c)
        {
            if (x < 1)
            {
                return (((12 - (9 * b) - (6 * c)) * x * x * x) + ((-18 + (12 * b) + (6 * c)) * x * x) + (6 - (2 * b))) / 6;
            }
            else if (x < 2)
            {
                return (((-b - (6 * c)) * x * x * x) + (((6 * b) + (30 * c)) * x * x) + (((-12 * b) - (48 * c)) * x) + ((8 * b) + (24 * c))) / 6;
            }

            return 0;
        }

        private float ToWorking(byte value)
        {
            // sRGB decoding into linear light: byte 128 is 0.502, which becomes about 0.216.
            float v = value / 255f;
            return this.linearLight ? (v <= 0.04045f ? v / 12.92f : MathF.Pow((v + 0.055f) / 1.055f, 2.4f)) : v;
        }

        private byte FromWorking(float value)
        {
            // Clamping first keeps negative values, which come from negative lobes, away from Pow,
            // where they would give NaN.
            float v = Math.Clamp(value, 0f, 1f);

            if (this.linearLight)
            {
                v = v <= 0.0031308f ? v * 12.92f : (1.055f * MathF.Pow(v, 1 / 2.4f)) - 0.055f;
            }

            // Rounds to the nearest byte after a second clamp on the encoded value.
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }
    }
}
