using System;
using System.Collections.Generic;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging.Quantization;

/// <summary>
/// How many pixels of an image have each of its colours.
/// </summary>
internal sealed class ColorHistogram<TColor>
    where TColor : unmanaged, IEquatable<TColor>
{
    private readonly Dictionary<TColor, long> counts;

    public ColorHistogram(Dictionary<TColor, long> counts)
    {
        ArgumentNullException.ThrowIfNull(counts);
        this.counts = counts;

        long totalCount = 0;
        foreach (long count in counts.Values)
        {
            totalCount += count;
        }

        this.TotalCount = totalCount;
    }

    /// <summary>
    /// The number of distinct colours.
    /// </summary>
    public int Count => this.counts.Count;

    /// <summary>
    /// The number of pixels counted.
    /// </summary>
    public long TotalCount { get; }

    public IReadOnlyDictionary<TColor, long> Counts => this.counts;
}

internal static class ColorHistogram
{
    /// <summary>
    /// The histogram of the image's colours with alpha ignored (every pixel counted as opaque),
    /// read one row at a time. Throws <see cref="OperationCanceledException"/> once the token asks
    /// for cancellation.
    /// </summary>
    public static unsafe ColorHistogram<ColorBgr24> CreateOpaque(IBitmapSource<ColorBgra32> source, ICancellationToken? cancelToken)
    {
        ArgumentNullException.ThrowIfNull(source);

        SizeInt32 size = source.Size;
        Dictionary<ColorBgr24, long> counts = new();
        ColorBgra32[] row = new ColorBgra32[Math.Max(size.Width, 1)];

        fixed (ColorBgra32* pRow = row)
        {
            RegionPtr<ColorBgra32> rowRegion = new RegionPtr<ColorBgra32>(pRow, new SizeInt32(size.Width, 1), size.Width * sizeof(ColorBgra32));

            for (int y = 0; y < size.Height; ++y)
            {
                cancelToken?.ThrowIfCancellationRequested();
                source.CopyPixels(rowRegion, new Point2Int32(0, y));

                for (int x = 0; x < size.Width; ++x)
                {
                    ColorBgra32 color = row[x];
                    ColorBgr24 key = new ColorBgr24(color.B, color.G, color.R);
                    counts[key] = counts.GetValueOrDefault(key) + 1;
                }
            }
        }

        return new ColorHistogram<ColorBgr24>(counts);
    }
}
