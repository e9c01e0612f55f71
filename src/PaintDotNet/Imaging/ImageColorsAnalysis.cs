/*
 * Scans a BGRA32 bitmap for two things. It sorts the alpha into all opaque, only alpha 0 or 255,
 * or other. It also builds a palette that can hold the image without loss when there are at most
 * 256 colors and no partial alpha. IsOpaque is a separate parallel check: it copies horizontal
 * strips into scratch bitmaps, tests each with SIMD, and stops every worker at the first
 * non-opaque strip. Create walks rows one by one through a row cursor and checks for cancellation
 * once per row.
 */
using System.Collections.Immutable;
using System.Runtime.Intrinsics;
using System.Threading;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

internal sealed class ImageColorsAnalysis
{
    private readonly PaletteTable? losslessPalette;

    public ImageColorsAnalysis(ImageAlphaMixture alphaMixture, PaletteTable? losslessPalette)
    {
        AlphaMixture = alphaMixture;
        this.losslessPalette = losslessPalette;
    }

    public ImageAlphaMixture AlphaMixture { get; }

    /// <summary>
    /// True only with a palette and no partially transparent pixels. The attribute lets
    /// LosslessPalette return the field without a null check.
    /// </summary>
    [MemberNotNullWhen(true, nameof(losslessPalette))]
    public bool HasLosslessPalette => losslessPalette is not null && AlphaMixture != ImageAlphaMixture.Other;

    public PaletteTable LosslessPalette
    {
        get
        {
            if (!HasLosslessPalette)
            {
                throw new InvalidOperationException($"{nameof(HasLosslessPalette)} is false");
            }

            return losslessPalette;
        }
    }

    public static bool IsOpaque(IBitmapSource<ColorBgra32> source)
    {
        using var ps = Systrace.BeginEvent($"{nameof(ImageColorsAnalysis)}::{nameof(IsOpaque)}");

        // A solid-color source is answered from its one color without reading any pixels.
        if (source.IsSolidColorBitmapSource(out var scColor))
        {
            return scColor.A == byte.MaxValue;
        }

        var sourceSize = source.Size;

        using var cancelToken = new CancellationTokenSource();

        var result = Parallel.ForEach(
            Tiling.EnumerateHorizontalStrips(new(0, 0, sourceSize.Width, sourceSize.Height), 8),
            (stripe, loopState) =>
            {
                using var b = BitmapAllocator.Allocate<ColorBgra32>(stripe.Width, stripe.Height, BitmapAllocationOptions.Untracked);
                var region = b.AsRegionPtr();
                source.CopyPixels(region, stripe.Location);

                // The token is shared, so a strip that finds transparency makes the other strips'
                // row loops return null early. Any result that is not true stops the loop.
                var isOpaque = IsRegionOpaque(region, cancelToken.Token);

                if (isOpaque is not true)
                {
                    cancelToken.Cancel();
                    loopState.Stop();
                }
            });

        // IsCompleted stays true only if no iteration called Stop, which means every strip proved
        // opaque.
        return result.IsCompleted;
    }

    /// <summary>
    /// Returns false at the first row that has any alpha below 255. Returns null if cancellation is
    /// seen before a row starts. Otherwise returns true.
    /// </summary>
    private static unsafe bool? IsRegionOpaque(RegionPtr<ColorBgra32> region, CancellationToken cancellationToken)
    {
        for (int y = 0; y < region.Height; ++y)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            // Each pixel is read as a uint. With BGRA byte order on little-endian hardware, alpha
            // is the top byte, hence the 0xff000000 mask.
            var pRow = (uint*)region.GetAddressOfRow(y);
            var pEnd = pRow + region.Width;

            bool foundTransparent = false;

            // Use SIMD vectors of decreasing size to reduce to one value over the entire row

            if (Vector512.IsHardwareAccelerated)
            {
                // ANDing every pixel into an all-ones accumulator keeps all alpha bits set only if
                // every pixel has alpha 255. For example, alpha 0xFE clears the lowest alpha bit.
                // If no vector fits, the accumulator stays all ones and reports nothing.
                var accumV512 = Vector512.Create(unchecked((uint)~0));

                while (pRow + Vector512<uint>.Count <= pEnd)
                {
                    var vector = Vector512.Load(pRow);
                    accumV512 = accumV512 & vector;
                    pRow += Vector512<uint>.Count;
                }

                var alphaMaskV512 = Vector512.Create(unchecked(0xff000000));
                foundTransparent |= (accumV512 & alphaMaskV512) != alphaMaskV512;
            }

            // Each narrower width resumes where the wider loop stopped. For a 37-pixel row with
            // only 256-bit acceleration, four 8-lane loads cover 32 pixels, one 4-lane load covers
            // 4 more, and the scalar loop takes the last one.
            if (Vector256.IsHardwareAccelerated)
            {
                var accumV256 = Vector256.Create(unchecked((uint)~0));

                while (pRow + Vector256<uint>.Count <= pEnd)
                {
                    var vector = Vector256.Load(pRow);
                    accumV256 = accumV256 & vector;
                    pRow += Vector256<uint>.Count;
                }

                var alphaMaskV256 = Vector256.Create(unchecked(0xff000000));
                foundTransparent |= (accumV256 & alphaMaskV256) != alphaMaskV256;
            }

            if (Vector128.IsHardwareAccelerated)
            {
                var accumV128 = Vector128.Create(unchecked((uint)~0));

                while (pRow + Vector128<uint>.Count <= pEnd)
                {
                    var vector = Vector128.Load(pRow);
                    accumV128 &= vector;
                    pRow += Vector128<uint>.Count;
                }

                var alphaMaskV128 = Vector128.Create(unchecked(0xff000000));
                foundTransparent |= (accumV128 & alphaMaskV128) != alphaMaskV128;
            }

            var accum = unchecked((uint)~0);

            while (pRow < pEnd)
            {
                accum &= *pRow++;
            }

            foundTransparent |= (accum & 0xff000000) != 0xff000000;

            if (foundTransparent)
            {
                return false;
            }
        }

        return true;
    }

    public static unsafe ImageColorsAnalysis Create(IBitmapSource<ColorBgra32> source, ICancellationToken? cancelToken = null)
    {
        using var ps = Systrace.BeginEvent($"{nameof(ImageColorsAnalysis)}::{nameof(Create)}");

        var sourceSize = source.Size;

        // Every pixel of a solid source is the same, so a 1×1 clip gives the same answer. The
        // recursion ends because the clip is 1×1.
        if (source.IsSolidColorBitmapSource(out var scColor) &&
            (sourceSize.Width > 1 || sourceSize.Height > 1))
        {
            using var smallSource = source.CreateClipper(new RectInt32(0, 0, 1, 1));
            return Create(smallSource, cancelToken);
        }

        using var cursor = new BitmapRowCursor<ColorBgra32>(source);

        // colors becomes null once no lossless palette is possible. transparent stays true only
        // while no alpha strictly between 0 and 255 has been seen.
        HashSet<ColorBgra32>? colors = new();
        bool opaque = true;
        bool transparent = true;

        for (int y = 0, height = cursor.Size.height; y < height; ++y)
        {
            cancelToken?.ThrowIfCancellationRequested();

            cursor.Row = y;

            for (int x = 0, width = cursor.Size.width; x < width; ++x)
            {
                var color = cursor.Buffer[x];

                // Alpha 0 keeps transparent true, while alpha 1 to 254 clears both flags.
                if (color.A < byte.MaxValue)
                {
                    opaque = false;
                    if (color.A > 0)
                    {
                        transparent = false;
                    }
                }

                if (colors is not null)
                {
                    // The size is checked before adding, so the set can reach 257 entries. If that
                    // happens on the last pixel, the later Count > 256 check still rejects it.
                    if (colors.Count > 256)
                    {
                        colors = null;
                    }
                    else if (color.A == byte.MaxValue)
                    {
                        colors.Add(color);
                    }
                    else if (color.A == 0)
                    {
                        // All alpha-0 pixels collapse into the single default color, whatever
                        // their RGB values.
                        colors.Add(default);
                    }
                    else
                    {
                        // A partially transparent color ends the palette.
                        colors = null;
                    }
                }

                // With the palette gone and partial alpha already seen, no later pixel can change
                // either result, so scanning stops. A palette dropped only for size keeps
                // scanning, because partial alpha may still show up.
                if (colors is null && !transparent)
                {
                    break;
                }
            }

            if (colors is null && !transparent)
            {
                break;
            }
        }

        // For example, opaque pixels mixed with alpha-0 pixels give AllOpaqueOrTransparent, and a
        // single alpha-128 pixel gives Other.
        var alphaMixture =
            opaque ? ImageAlphaMixture.AllOpaque :
            transparent ? ImageAlphaMixture.AllOpaqueOrTransparent :
            ImageAlphaMixture.Other;

        PaletteTable? losslessPalette;

        if (colors is null || colors.Count > 256)
        {
            losslessPalette = null;
        }
        else
        {
            if (colors.Count == 1)
            {
                var c = colors.Single();

                // Only the transparent single color gets the extra opaque black entry. A lone
                // opaque color stays a one-entry palette.
                if (c.A < byte.MaxValue)
                {
                    // Ensure a minimum table size of 2 so lossless encoders are less likely to have problems with the table
                    colors.Add(ColorBgra32.FromBgra(0, 0, 0, 255));
                }
            }

            var paletteArray = colors.ToArray();
            // Sorted by ascending IntensityFloat. Array.Sort is unstable, so colors with equal
            // intensity have no fixed order.
            Array.Sort(paletteArray, (c1, c2) => c1.IntensityFloat.CompareTo(c2.IntensityFloat));
            losslessPalette = new(paletteArray);
        }

        return new(alphaMixture, losslessPalette);
    }
}
