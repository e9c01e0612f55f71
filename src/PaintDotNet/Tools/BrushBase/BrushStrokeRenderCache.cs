using PaintDotNet.Brushes;
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Tools.BrushBase;

/// <summary>
/// Draws a brush stroke's coverage (the mask of its stamps, drawn in stroke order by the brush's
/// renderer with Direct2D) for one region, and keeps the coverage of the dry stamps by tile (the
/// stroke path's sorting tiles): dry stamps never change, so a tile only has the stamps that dried
/// since it was last drawn added on top. The wet stamps are drawn over the region each time.
/// A snapshot of another stroke starts the cache anew; one older than what the cache holds is
/// drawn without it.
/// </summary>
internal sealed class BrushStrokeRenderCache
{
    private readonly object sync = new();
    private readonly Dictionary<Point2Int32, DryTile> dryTiles = [];
    private ISampledBrushStrokePathSnapshot? source;
    private int latestDryCount;

    /// <summary>
    /// The coverage of the first DryCount stamps over one tile.
    /// </summary>
    private sealed class DryTile(int tileEdge)
    {
        public int DryCount;
        public readonly ColorAlpha8[] Mask = new ColorAlpha8[tileEdge * tileEdge];
    }

    public unsafe void RenderMask(
        RegionPtr<ColorAlpha8> dstMask,
        Point2Int32 renderOffset,
        ISampledBrushStrokePathSnapshot snapshot,
        ICancellable? cancellable)
    {
        RectInt32 rect = new(renderOffset, dstMask.Size);
        IWetListSnapshot<BrushStrokeSample> samples = snapshot.StrokeSamples;
        int dryCount = samples.WetStartIndex;

        dstMask.Clear();

        lock (this.sync)
        {
            if (this.source is null || !this.source.IsFromSameSource(snapshot))
            {
                this.dryTiles.Clear();
                this.source = snapshot;
                this.latestDryCount = 0;
            }

            if (dryCount < this.latestDryCount)
            {
                // Older than the cached tiles: its dry stamps are drawn here, in stroke order.
                List<int> dryIndices = [.. snapshot.GetStrokeSampleIndicesInRectDryReverse(rect).Reverse()];
                DrawSamples(dstMask, renderOffset, snapshot, dryIndices);
            }
            else
            {
                this.latestDryCount = dryCount;
                CopyDryTiles(dstMask, rect, snapshot, dryCount, cancellable);
            }
        }

        if (cancellable?.IsCancellationRequested == true)
        {
            return;
        }

        List<int> wetIndices = [.. snapshot.GetStrokeSampleIndicesInRectWet(rect).Order()];
        DrawSamples(dstMask, renderOffset, snapshot, wetIndices);
    }

    private unsafe void CopyDryTiles(
        RegionPtr<ColorAlpha8> dstMask,
        RectInt32 rect,
        ISampledBrushStrokePathSnapshot snapshot,
        int dryCount,
        ICancellable? cancellable)
    {
        int tileEdgeLog2 = snapshot.SortingTileEdgeLog2;
        int tileEdge = 1 << tileEdgeLog2;

        for (int tileY = rect.Y >> tileEdgeLog2, lastTileY = (rect.Y + rect.Height - 1) >> tileEdgeLog2; tileY <= lastTileY; ++tileY)
        {
            for (int tileX = rect.X >> tileEdgeLog2, lastTileX = (rect.X + rect.Width - 1) >> tileEdgeLog2; tileX <= lastTileX; ++tileX)
            {
                if (cancellable?.IsCancellationRequested == true)
                {
                    return;
                }

                Point2Int32 tileOffset = new(tileX, tileY);
                RectInt32 tileRect = new(tileX << tileEdgeLog2, tileY << tileEdgeLog2, tileEdge, tileEdge);
                this.dryTiles.TryGetValue(tileOffset, out DryTile? tile);

                if (tile is null || tile.DryCount < dryCount)
                {
                    int tileDryCount = tile?.DryCount ?? 0;

                    // Newest first, so the walk stops at the stamps the tile has already.
                    List<int> newIndices = [.. snapshot.GetStrokeSampleIndicesInRectDryReverse(tileRect).TakeWhile(i => i >= tileDryCount)];

                    if (newIndices.Count > 0)
                    {
                        if (tile is null)
                        {
                            tile = new DryTile(tileEdge);
                            this.dryTiles.Add(tileOffset, tile);
                        }

                        newIndices.Reverse();

                        fixed (ColorAlpha8* pTile = tile.Mask)
                        {
                            DrawSamples(new RegionPtr<ColorAlpha8>(pTile, tileEdge, tileEdge, tileEdge), tileRect.Location, snapshot, newIndices);
                        }
                    }

                    if (tile is not null)
                    {
                        tile.DryCount = dryCount;
                    }
                }

                if (tile is null)
                {
                    // No dry stamp reaches the tile: its part of the region stays clear.
                    continue;
                }

                RectInt32 part = RectInt32.Intersect(tileRect, rect);

                fixed (ColorAlpha8* pTile = tile.Mask)
                {
                    new RegionPtr<ColorAlpha8>(pTile, tileEdge, tileEdge, tileEdge)
                        .Slice(new RectInt32(part.X - tileRect.X, part.Y - tileRect.Y, part.Width, part.Height))
                        .CopyTo(dstMask.Slice(new RectInt32(part.X - rect.X, part.Y - rect.Y, part.Width, part.Height)));
                }
            }
        }
    }

    /// <summary>
    /// Draws the stamps (by index, in the order given) over the region, whose top-left pixel is
    /// at <paramref name="regionOffset"/> on the canvas.
    /// </summary>
    private static void DrawSamples(
        RegionPtr<ColorAlpha8> region,
        Point2Int32 regionOffset,
        ISampledBrushStrokePathSnapshot snapshot,
        List<int> sampleIndices)
    {
        if (sampleIndices.Count == 0)
        {
            return;
        }

        IWetListSnapshot<BrushStrokeSample> samples = snapshot.StrokeSamples;

        using IDrawingContext dc = DrawingContext.BeginDraw(region);
        dc.Transform = Matrix3x2Float.Translation(-regionOffset.X, -regionOffset.Y);
        snapshot.BrushRenderer.RenderSamples(dc, sampleIndices.Select(i => samples[i]));
    }
}
