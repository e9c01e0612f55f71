/*
 * Estimates how bright HDR content is. It builds a log2 histogram of the largest color channel of
 * each visible pixel, reads a high percentile from it and scales the result by an SDR white level
 * to get nits. Gather copies the source in one piece or in bands of 32 rows; each band is measured
 * into its own Accumulator on the thread pool, and the results are merged before the percentile
 * search. MeasureBand is the only place pixels are counted, so the histogram sum always equals
 * TotalCount. FromNits skips measurement and uses one known value for both results.
 */
using CommunityToolkit.HighPerformance.Buffers;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PaintDotNet.Imaging;

public readonly struct HdrToneMapStatistics
{
    /// <summary>
    /// The histogram spans 2^-8 to 2^16 in normalized units, which gives 256/24 ≈ 10.67 bins per
    /// doubling of brightness; values outside that range are clamped into the first or last bin.
    /// </summary>
    private const int HistogramBinCount = 256;
    private const float HistogramMinLog2 = -8.0f;
    private const float HistogramMaxLog2 = 16.0f;
    private const float HistogramBinsPerLog2 = HistogramBinCount / (HistogramMaxLog2 - HistogramMinLog2);

    /// <summary>
    /// Rows per band when the source is read in pieces; a 100-row image gives four bands of 32, 32,
    /// 32 and 4 rows.
    /// </summary>
    private const int BandHeight = 32;

    /// <summary>
    /// Uses the single given luminance as both the peak and the maximum, with no validation.
    /// </summary>
    public static HdrToneMapStatistics FromNits(float contentMaxLuminanceNits)
    {
        var peakNits = contentMaxLuminanceNits;
        var maximumNits = contentMaxLuminanceNits;
        return new(peakNits, maximumNits);
    }

    /// <summary>
    /// peakPercentile must lie in (0, 1]. PeakNits is that percentile of per-pixel brightness,
    /// capped at the measured maximum, and MaximumNits is the brightest pixel. Both are multiplied
    /// by sceneReferredSdrWhiteLevelNits, so a normalized value of 1.0 maps to 80 nits by default.
    /// </summary>
    public static HdrToneMapStatistics Gather(
        IBitmapSource<ColorRgba128Float> source,
        double peakPercentile = 0.9999,
        float sceneReferredSdrWhiteLevelNits = 80.0f,
        bool allowMultithreadedCopyPixels = false)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(peakPercentile, nameof(peakPercentile));
        ArgumentOutOfRangeException.ThrowIfGreaterThan(peakPercentile, 1.0, nameof(peakPercentile));

        // The tracing event spans the whole method and closes when it returns.
        using var eventScope = Systrace.BeginEvent(nameof(HdrToneMapStatistics) + "::" + nameof(Gather));

        var size = source.Size;
        var bandCount = (size.Height + BandHeight - 1) / BandHeight;

        // Empty images, and images where no pixel has alpha above zero, yield zero for both peak
        // and maximum.
        if (size.Width <= 0 || size.Height <= 0)
        {
            return new (0.0f, 0.0f);
        }

        Accumulator accumulator;

        // A source of 32 rows or fewer is copied and measured on the calling thread in one buffer.
        if (bandCount == 1)
        {
            accumulator = new(HistogramBinCount);

            using var buffer = BitmapAllocator.Allocate<ColorRgba128Float>(
                size.Width,
                size.Height,
                BitmapAllocationOptions.Default);

            var rgbaBand = buffer.AsRegionPtr();
            source.CopyPixels(rgbaBand, new(0, 0));

            MeasureBand(rgbaBand, accumulator);
        }
        else
        {
            accumulator = MeasureBandsParallel(source, size, bandCount, allowMultithreadedCopyPixels);
        }

        var totalCount = accumulator.TotalCount;

        if (totalCount == 0L)
        {
            return new(0.0f, 0.0f);
        }

        var histogram = accumulator.Histogram;
        var absoluteMax = accumulator.AbsoluteMax;

        // At least one sample is targeted, so a tiny percentile still finds a bin; with 10,000
        // counted pixels and 0.9999 the target is 9,999.
        var targetCount = Math.Max(1L, (long)(peakPercentile * totalCount));
        long cumulativeCount = 0;
        int binIndex = HistogramBinCount - 1;

        // Walks the bins from dark to bright until the running count reaches the target; the
        // target never exceeds TotalCount, which equals the sum of all bins.
        for (int histogramIndex = 0; histogramIndex < HistogramBinCount; ++histogramIndex)
        {
            cumulativeCount += histogram[histogramIndex];

            if (cumulativeCount >= targetCount)
            {
                binIndex = histogramIndex;
                break;
            }
        }

        // Interpolates linearly inside the found bin: if the bin holds 4 pixels and 2 more are
        // needed beyond the earlier bins, the fraction is 0.5.
        var binStart = histogram[binIndex];
        var countBeforeBin = cumulativeCount - binStart;
        var fractionInBin = binStart > 0L
            ? (float)(targetCount - countBeforeBin) / binStart
            : 1.0f;

        // Maps the bin position back to brightness: bin 85 with fraction 0.5 gives -8 + 85.5/10.67
        // ≈ 0.016, so 2^0.016 ≈ 1.01, or about 81 nits at the default white level. The cap at
        // absoluteMax keeps the interpolation from going past the brightest pixel actually seen.
        var logPeak = HistogramMinLog2 + (binIndex + fractionInBin) / HistogramBinsPerLog2;
        var peakNormalized = Math.Min(MathF.Pow(2.0f, logPeak), absoluteMax);

        var peakNits = peakNormalized * sceneReferredSdrWhiteLevelNits;
        var maximumNits = absoluteMax * sceneReferredSdrWhiteLevelNits;

        return new(peakNits, maximumNits);
    }

    /// <summary>
    /// By default each band's read is a continuation of the previous read, so this method does not
    /// call the source's CopyPixels concurrently, while each band's measurement runs as its own
    /// continuation and can overlap later reads. A faulted read still lets the next read run,
    /// because ContinueWith fires on any completion; its exception resurfaces in that band's
    /// measurement and then in the wait below.
    /// </summary>
    private static Accumulator MeasureBandsParallel(
        IBitmapSource<ColorRgba128Float> source,
        SizeInt32 size,
        int bandCount,
        bool allowMultithreadedCopyPixels)
    {
        var tasks = new Task<Accumulator>[bandCount];
        Task<ILockedBitmap<ColorRgba128Float>>? previousRead = null;

        for (int bandIndex = 0; bandIndex < bandCount; ++bandIndex)
        {
            var y = bandIndex * BandHeight;
            var h = Math.Min(BandHeight, size.Height - y);

            var read = previousRead is null
                ? Task.Run(() => ReadBand(source, size.Width, y, h))
                : previousRead.ContinueWith(_ => ReadBand(source, size.Width, y, h), TaskScheduler.Default);

            tasks[bandIndex] = read.ContinueWith(
                static r => MeasureReadBand(r.GetAwaiter().GetResult()),
                TaskScheduler.Default);

            // Leaving previousRead null is what lets every band's read start independently.
            previousRead = allowMultithreadedCopyPixels ? null : read;
        }

        // Blocks until every band is measured; GetResult rethrows the first failure directly
        // rather than as an AggregateException.
        var accumulators = Task.WhenAll(tasks).GetAwaiter().GetResult();
        var merged = new Accumulator(HistogramBinCount);

        foreach (var accumulator in accumulators)
        {
            merged.MergeFrom(accumulator);
        }

        return merged;
    }

    /// <summary>
    /// Allocates a band-sized buffer and copies rows y through y+h-1 into it; ownership passes to
    /// MeasureReadBand, which disposes it.
    /// </summary>
    private static ILockedBitmap<ColorRgba128Float> ReadBand(
        IBitmapSource<ColorRgba128Float> source,
        int width,
        int y,
        int h)
    {
        var buffer = BitmapAllocator.Allocate<ColorRgba128Float>(width, h, BitmapAllocationOptions.Default);
        source.CopyPixels(buffer.AsRegionPtr(), new(0, y));
        return buffer;
    }

    /// <summary>
    /// Each band gets its own Accumulator, so parallel measurements never share a histogram.
    /// </summary>
    private static Accumulator MeasureReadBand(ILockedBitmap<ColorRgba128Float> buffer)
    {
        var band = new Accumulator(HistogramBinCount);
        MeasureBand(buffer.AsRegionPtr(), band);
        buffer.Dispose();
        return band;
    }

    /// <summary>
    /// Pixels whose alpha is not above zero, NaN alpha included, are skipped and not counted.
    /// Brightness is the largest of R, G and B; when that value is zero, negative or NaN, the pixel
    /// goes into bin 0 and cannot raise AbsoluteMax. Example: 1.0 has log2 0, so (0 + 8) × 10.67 ≈
    /// 85.3 truncates to bin 85, while 70,000 has log2 ≈ 16.1 and clamps to bin 255.
    /// </summary>
    private static void MeasureBand(RegionPtr<ColorRgba128Float> band, Accumulator accumulator)
    {
        // TotalCount and AbsoluteMax are copied into locals for the loop and must be written back
        // at the end; the histogram array is updated in place.
        var totalCount = accumulator.TotalCount;
        var absoluteMax = accumulator.AbsoluteMax;
        var histogram = accumulator.Histogram;

        foreach (var rowPtr in band.Rows)
        {
            unsafe
            {
                for (var ptr = rowPtr.Ptr; ptr < rowPtr.EndPtr; ++ptr)
                {
                    if (!(ptr->A > 0.0f))
                    {
                        continue;
                    }

                    totalCount += 1;

                    var r = MathF.Max(MathF.Max(ptr->R, ptr->G), ptr->B);

                    if (r > 0.0f)
                    {
                        if (r > absoluteMax)
                        {
                            absoluteMax = r;
                        }

                        var logR = MathF.Log2(r);
                        var binIndex = (int)((logR - HistogramMinLog2) * HistogramBinsPerLog2);

                        if (binIndex < 0)
                        {
                            binIndex = 0;
                        }
                        else if (binIndex >= HistogramBinCount)
                        {
                            binIndex = HistogramBinCount - 1;
                        }

                        histogram[binIndex] += 1;
                    }
                    else
                    {
                        histogram[0] += 1;
                    }
                }
            }
        }

        accumulator.TotalCount = totalCount;
        accumulator.AbsoluteMax = absoluteMax;
    }

    /// <summary>
    /// Holds one band's tallies or the merged tallies: a count for each histogram bin, the number
    /// of pixels with alpha above zero, and the largest positive channel value seen.
    /// </summary>
    private sealed class Accumulator
    {
        public readonly long[] Histogram;
        public long TotalCount;
        public float AbsoluteMax;

        public Accumulator(int binCount)
        {
            Histogram = new long[binCount];
        }

        /// <summary>
        /// Adds the counts bin by bin and keeps the larger maximum; both histograms need the same
        /// length, which holds because every instance here is created with HistogramBinCount.
        /// </summary>
        public void MergeFrom(Accumulator other)
        {
            TotalCount += other.TotalCount;
            AbsoluteMax = MathF.Max(AbsoluteMax, other.AbsoluteMax);

            var localHistogram = Histogram;
            var otherHistogram = other.Histogram;

            for (int binIndex = 0; binIndex < localHistogram.Length; ++binIndex)
            {
                localHistogram[binIndex] += otherHistogram[binIndex];
            }
        }
    }

    public HdrToneMapStatistics(float peakNits, float maximumNits)
    {
        this.PeakNits = peakNits;
        this.MaximumNits = maximumNits;
    }

    public float PeakNits { get; }
    public float MaximumNits { get; }
}
