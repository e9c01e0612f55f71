/*
 * Cuts an effect's region, given as rectangles within an image, into batches of rectangles for
 * rendering piece by piece, with each batch a pooled list. A schedule value picks the batching: no
 * split, horizontal strips of scanlines, or a square tile grid. The tile edge is a power of two
 * taken from the image area, a fixed size or a GPU adapter limit. For tiles, each rectangle is
 * clipped against every tile it touches, and then each tile's pieces are sorted and merged. For
 * strips, the region is expanded into one-row scanlines, split by index into runs, turned back
 * into rectangles and merged vertically. The returned outer and inner lists are not disposed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;

using TileSchedule = int;

using TileList = PaintDotNet.Collections.PooledNativeList<PaintDotNet.Rendering.RectInt32>;

namespace PaintDotNet.Effects;

internal static partial class EffectRenderingScheduleUtil
{
    /// <summary>
    /// Clamps the area-based exponent between 7 (128 px) and the adapter maximum. For example, a
    /// 1920x1080 image gives 8 (256 px) unless the maximum is lower. Math.Clamp throws if that
    /// maximum is below 7.
    /// </summary>
    public static TileSchedule GetTileEdgeLog2ForGpuEffect(
        SizeInt32 imageSize,
        IDxgiAdapter? adapter,
        bool allowHardwareDevice)
    {
        int maxTileEdgeLog2 = GetMaxTileEdgeLog2ForGpuEffect(adapter, allowHardwareDevice);
        int defaultTileEdgeLog2 = GetDefaultTileEdgeLog2ForGpuRendering(imageSize);
        return Math.Clamp(defaultTileEdgeLog2, 7, maxTileEdgeLog2);
    }
    
    /// <summary>
    /// Returns the tile edge as a power-of-two exponent, or null for Auto, which the caller turns
    /// into horizontal strips. The fallback arm covers the larger edge rounded up, so the whole
    /// image fits in one tile; for example, 1000x600 gives 10 (1024 px).
    /// </summary>
    private static TileSchedule? TryGetTileEdgeLog2(EffectRenderingSchedule schedule, SizeInt32 imageSize)
    {
        return schedule switch
        {
            EffectRenderingSchedule.Auto => null,
            EffectRenderingSchedule.AutoTile => GetDefaultTileEdgeLog2ForCpuRendering(imageSize),
            EffectRenderingSchedule.AutoGpu => GetDefaultTileEdgeLog2ForGpuRendering(imageSize),
            EffectRenderingSchedule.AutoGpuTile256 => 8,
            EffectRenderingSchedule.AutoGpuTile128 => 7,
            EffectRenderingSchedule.AutoGpu256K => 9,
            EffectRenderingSchedule.AutoGpu1M => 10,
            EffectRenderingSchedule.AutoGpu4M => 11,
            EffectRenderingSchedule.AutoGpu16M => 12,
            _ => Math.Max(
                Int32Util.Log2RoundUp(imageSize.Width),
                Int32Util.Log2RoundUp(imageSize.Height))
        };
    }
    
    /// <summary>
    /// Uses tiles half the GPU edge, kept between 128 and 1024 pixels. For example, a 2000x2000
    /// image (area 4,000,000) has GPU exponent 8, so the CPU exponent is 7.
    /// </summary>
    private static int GetDefaultTileEdgeLog2ForCpuRendering(SizeInt32 imageSize)
    {
        int gpuTileEdgeLog2 = GetDefaultTileEdgeLog2ForGpuRendering(imageSize);
        int defaultTileEdgeLog2 = gpuTileEdgeLog2 - 1;
        return Math.Clamp(defaultTileEdgeLog2, 7, 10);
    }

    /// <summary>
    /// Each step quadruples the area threshold and doubles the tile edge, so an image sitting on a
    /// threshold spans 16 tiles. An area of 2^28 or more gives 4096 px tiles, and an area below
    /// 2^20 gives 128 px tiles. For 1920x1080, the area of 2,073,600 gives 8.
    /// </summary>
    private static int GetDefaultTileEdgeLog2ForGpuRendering(SizeInt32 imageSize)
    {
        long imageArea = imageSize.Area;
        if (imageArea >= (268435456L))
        {
            return 12;
        }
        else if (imageArea >= (67108864L))
        {
            return 11;
        }
        else if (imageArea >= (16777216L))
        {
            return 10;
        }
        else if (imageArea >= (4194304L))
        {
            return 9;
        }
        else if (imageArea >= (1048576L))
        {
            return 8;
        }
        else
        {
            return 7;
        }
    }

    public static PooledArrayList<TileList> SliceUpRegionForGpuEffect(
        SizeInt32 imageSize,
        IReadOnlyList<RectInt32> regionRects,
        int tileEdgeLog2)
    {
        // The caller's exponent is passed on unclamped.
        return SliceUpRegionIntoTiles(imageSize, regionRects, tileEdgeLog2);
    }

    public static PooledArrayList<TileList> SliceUpRegionForBitmapOrClassicEffect(
        SizeInt32 imageSize,
        IReadOnlyList<RectInt32> regionRects,
        EffectRenderingSchedule renderingSchedule)
    {
        // None keeps the whole region as a single batch that holds all the rectangles.
        if (renderingSchedule == EffectRenderingSchedule.None)
        {
            var listofLists = PooledArrayList<TileList>.Get();
            listofLists.Add(regionRects.AsOrToPooledNativeList());
            return listofLists;
        }

        var tileEdgeLog2Opt = TryGetTileEdgeLog2(renderingSchedule, imageSize);
        if (tileEdgeLog2Opt is int tileEdgeLog2)
        {
            return SliceUpRegionIntoTiles(imageSize, regionRects, tileEdgeLog2);
        }

        // The strip count scales with the core count, clamped to 4..32, so 2 cores give 100
        // slices, 8 give 200 and 64 give 800.
        int maxSlices = 25 * Math.Clamp(Environment.ProcessorCount, 4, 32);
        return SliceUpRegionIntoHorizontalStrips(imageSize, regionRects, maxSlices);
    }

    private static PooledArrayList<TileList> SliceUpRegionIntoTiles(
        SizeInt32 imageSize,
        IReadOnlyList<RectInt32> regionRects,
        int tileEdgeLog2)
    {
        using var ev = Systrace.BeginEvent();

        var tileMath = new TileMathHelper(imageSize, tileEdgeLog2);

        int tileCount = tileMath.TileRows * tileMath.TileColumns;

        // This outer list is disposed on return; only its non-empty inner lists survive, gathered
        // into a new list at the end.
        using var tileLists = PooledArrayList<TileList>.Get();
        // Every tile gets a slot that is found directly by index and stays null until a piece
        // lands in it.
        tileLists.Count = tileCount;

        // Place each RectInt32 into the tile(s) that it intersects with
        foreach (RectInt32 rect in regionRects)
        {
            // Gives the tile offsets the rectangle touches as a rectangle in tile units, with
            // right and bottom exclusive to match the loops.
            RectInt32 tileStartEnd = tileMath.GetTileRectCoveringSourceRect(rect);

            for (int tileOffsetY = tileStartEnd.Top; tileOffsetY < tileStartEnd.Bottom; ++tileOffsetY)
            {
                for (int tileOffsetX = tileStartEnd.Left; tileOffsetX < tileStartEnd.Right; ++tileOffsetX)
                {
                    int tileIndex = tileMath.ConvertTileOffsetToTileIndex(tileOffsetX, tileOffsetY);

                    RectInt32 tileRect = tileMath.GetSourceRectForTileOffset(tileOffsetX, tileOffsetY);

                    // Clip the RectInt32 against the tile rectangle
                    RectInt32 intersection = RectInt32.Intersect(tileRect, rect);

                    // Only pieces with area are stored, and a tile's list is created on its first
                    // such piece.
                    if (intersection.HasArea)
                    {
                        var tileList = tileLists[tileIndex];
                        if (tileList is null)
                        {
                            tileList = PooledNativeList<RectInt32>.Get();
                            tileLists[tileIndex] = tileList;
                        }

                        tileList.Add(intersection);
                    }
                }
            }
        }

        // Sort and then consolidate all of the tiles
        int tileListCount = tileLists.Count;
        for (int i = 0; i < tileListCount; ++i)
        {
            var tileList = tileLists[i];
            if (tileList is not null && tileList.Count > 0)
            {
                // The consolidation pass expects sorted input, which this sort by top-left
                // provides.
                ScansHelpers.SortScansByTopLeft(tileList);
                ScansHelpers.ConsolidateSortedScansInPlace(tileList);
            }
        }

        // Remove lists that are null or Count == 0
        var nonNullTileLists = tileLists
            .Where(rsl => rsl is not null && rsl.Count > 0)
            .ToPooledArrayList();

        return nonNullTileLists;
    }

    /// <summary>
    /// Merges a rectangle into the last kept one when both share left and right edges and the new
    /// one starts exactly at the kept one's bottom; otherwise the new one is kept separately. Only
    /// the last kept rectangle is compared, so merging relies on input ordered top to bottom. For
    /// example, (0, 5, 10, 1) followed by (0, 6, 10, 1) becomes (0, 5, 10, 2).
    /// </summary>
    private static TileList ConsolidateRects(IReadOnlyList<RectInt32> scans)
    {
        var newScans = TileList.Get();

        if (scans.Count == 0)
        {
            return newScans;
        }

        int newScanIndex = 0;
        newScans.Add(scans[0]);

        for (int i = 1; i < scans.Count; ++i)
        {
            RectInt32 scan = scans[i];
            RectInt32 newScan = newScans[newScanIndex];

            // Are they both vertical scans that are aligned with the same edges,
            // and is scan immediately below newScan?
            if (scan.Left == newScan.Left &&
                scan.Right == newScan.Right &&
                scan.Top == newScan.Bottom)
            {
                newScan.Height = (scan.Bottom - newScan.Top);
                newScans[newScanIndex] = newScan;
            }
            else
            {
                newScans.Add(scan);
                ++newScanIndex;
            }
        }

        newScans.TrimExcess();
        return newScans;
    }

    /// <summary>
    /// Expands each rectangle, in list order, into one Scanline per row; a 10x3 rectangle at (2, 4)
    /// yields rows at y 4, 5 and 6, each at x 2 with length 10. The total is counted first so the
    /// list is sized once.
    /// </summary>
    private static PooledNativeList<Scanline> GetRegionScanlines(IReadOnlyList<RectInt32> region)
    {
        int scanCount = 0;

        for (int i = 0; i < region.Count; i++)
        {
            scanCount += region[i].Height;
        }

        var scanlines = PooledNativeList<Scanline>.Get(scanCount);

        // An empty region returns an empty list without setting Count.
        if (scanCount == 0)
        {
            return scanlines;
        }

        scanlines.Count = scanCount;

        int scanIndex = 0;

        var regionCount = region.Count;
        for (int i = 0; i < regionCount; ++i)
        {
            RectInt32 rect = region[i];

            for (int y = 0; y < rect.Height; ++y)
            {
                scanlines[scanIndex] = new Scanline(rect.X, rect.Y + y, rect.Width);
                ++scanIndex;
            }
        }

        return scanlines;
    }

    /// <summary>
    /// Turns scans from startIndex up to startIndex + length into rectangles one pixel high; a zero
    /// length returns an empty list.
    /// </summary>
    private static PooledNativeList<RectInt32> ScanlinesToRectangles(
        IReadOnlyList<Scanline> scans,
        int startIndex,
        int length)
    {
        if (length == 0)
        {
            return PooledNativeList<RectInt32>.Get();
        }

        var rects = PooledNativeList<RectInt32>.Get();
        rects.Count = length;

        for (int i = 0; i < length; ++i)
        {
            Scanline scan = scans[i + startIndex];
            var rect = new RectInt32(scan.X, scan.Y, scan.Length, 1);
            rects[i] = rect;
        }

        return rects;
    }

    /// <summary>
    /// Produces exactly maxSliceCount lists. Nominal slice bounds fall at equal fractions of the
    /// scanline count, but each slice is stretched to at least 16 scanlines and starts where the
    /// previous one ended. With 1000 scanlines and 200 slices, slice 0 takes 0..16 and slice 1
    /// takes 16..32 rather than 5..10. Once the scanlines run out, the remaining slices are empty
    /// lists.
    /// </summary>
    private static PooledArrayList<TileList> SliceUpRegionIntoHorizontalStrips(
        SizeInt32 dstSize,
        IReadOnlyList<RectInt32> regionRects,
        int maxSliceCount)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(maxSliceCount);

        using var ev = Systrace.BeginEvent();

        var dstRect = new RectInt32(
            0,
            0,
            dstSize.Width,
            dstSize.Height);

        using var scanlines = GetRegionScanlines(regionRects);

        var tileSlices = PooledArrayList<TileList>.Get();

        int previousEndScanIndex = 0;

        for (int sliceIndex = 0; sliceIndex < maxSliceCount; ++sliceIndex)
        {
            int startScanCandidate = scanlines.Count * sliceIndex / maxSliceCount;
            int startScanIndex = Math.Min(scanlines.Count, startScanCandidate);

            // Make sure that the slices don't overlap, so use the stored
            // copy of the previous slice's endScanIndex value.
            int beginScanIndex = Math.Max(startScanIndex, previousEndScanIndex);

            int endScanIndex = Math.Min(
                scanlines.Count,
                scanlines.Count * (sliceIndex + 1) / maxSliceCount);

            // Counts scanlines rather than pixel rows, so rectangles sharing a row each contribute
            // to the 16.
            const int minimumHeight = 16;
            int optimalEndScanIndex = Math.Min(scanlines.Count, beginScanIndex + minimumHeight);

            // Always try to make slices at least as tall as minimumHeight pixels
            endScanIndex = Math.Max(endScanIndex, optimalEndScanIndex);

            using PooledNativeList<RectInt32> rects = ScanlinesToRectangles(
                scanlines,
                beginScanIndex,
                endScanIndex - beginScanIndex);

            for (int i = 0; i < rects.Count; ++i)
            {
                rects[i].Intersect(dstRect);
            }

            // Merges the one-row rectangles back into taller ones wherever consecutive rows line
            // up.
            TileList newList = ConsolidateRects(rects);
            tileSlices.Add(newList);

            // Kept so that the next slice begins no earlier than this slice's end, even when the
            // 16-scanline minimum carried it past the next nominal start.
            previousEndScanIndex = endScanIndex;
        }

        return tileSlices;
    }
}
