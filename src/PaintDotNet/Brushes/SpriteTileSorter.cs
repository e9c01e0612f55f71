/*
 * Indexes sprites from a growing list by the tiles of a target area that their bounds overlap, and
 * hands out fixed snapshots of that index for queries. GetSnapshot runs Update, which rebuilds the
 * tile map only when the input list's version has changed. Sprites below the input's wet start are
 * added once as dry entries. Wet entries are cleared and re-added from the wet range on every
 * rebuild. Each rebuild bumps a version number, and a Snapshot keeps the sprite and map snapshots
 * from that moment to answer per-tile and per-rectangle lookups.
 */
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Brushes;

internal sealed class SpriteTileSorter<T>
{
    /// <summary>
    /// Supplies the source bounds that sprites are clipped against, the tile edge, and the tile
    /// offsets a rectangle covers.
    /// </summary>
    private readonly TileMathHelper tileMathHelper;

    private readonly IReadOnlyWetList<Sprite<T>> input;
    /// <summary>
    /// Input snapshot the map was last built from; it stays null until the first Update.
    /// </summary>
    private IWetListSnapshot<Sprite<T>>? inputSnapshot;

    /// <summary>
    /// Maps each tile offset to the indices of sprites whose integer bounds touch that tile.
    /// </summary>
    private readonly AppendOnlyWetMultiDictionary<Point2Int32, int> tileOffsetToSpriteIndicesMap;

    /// <summary>
    /// Bumped once per rebuild and compared by Snapshot.IsLatest.
    /// </summary>
    private long version;
    private Snapshot? snapshot;

    public SpriteTileSorter(
        IReadOnlyWetList<Sprite<T>> input,
        SizeInt32 targetSize,
        int tileEdgeLog2)
    {
        tileMathHelper = new(targetSize, tileEdgeLog2);

        this.input = input;

        tileOffsetToSpriteIndicesMap = new();
    }

    /// <summary>
    /// While the input version is unchanged, repeated calls return the same Snapshot instance. The
    /// null-forgiving return holds because on the first call inputSnapshot is null, so Update
    /// returns true and snapshot is assigned.
    /// </summary>
    public ISpriteTileSorterSnapshot<T> GetSnapshot()
    {
        if (Update())
        {
            ++version;

            var tileOffsetToSpriteIndicesMapSnapshot = tileOffsetToSpriteIndicesMap.GetSnapshot();
            snapshot = new(this, version, inputSnapshot!, tileOffsetToSpriteIndicesMapSnapshot);
        }

        return snapshot!;
    }

    /// <summary>
    /// Returns false, leaving the map untouched, when the input version matches the last one
    /// processed; otherwise it brings the map up to date and returns true.
    /// </summary>
    private bool Update()
    {
        var inputSnapshot = this.inputSnapshot;
        var latestInputSnapshot = input.GetSnapshot();

        if (inputSnapshot is not null
            && inputSnapshot.Version == latestInputSnapshot.Version)
        {
            return false;
        }

        using (Systrace.BeginEvent("SpriteTileSorter::Update"))
        {
            // Stored first so the next call compares against this version and starts its dry range
            // at this snapshot's wet start.
            this.inputSnapshot = latestInputSnapshot;
            // The wet range is re-added in full below, so the old wet entries must go.
            tileOffsetToSpriteIndicesMap.ClearWetItems();

            // An empty input keeps only the dry entries already present.
            if (latestInputSnapshot.Count == 0)
            {
                return true;
            }

            // Earlier passes already added the dry entries below the previous wet start. Example:
            // a previous wet start of 5, a new wet start of 8 and a count of 12 add 5 to 7 as dry
            // and 8 to 11 as wet.
            int dryIndex = inputSnapshot?.WetStartIndex ?? 0;
            int wetIndex = latestInputSnapshot.WetStartIndex;
            int count = latestInputSnapshot.Count;

            for (int i = dryIndex; i < wetIndex; ++i)
            {
                Sprite<T> sprite = latestInputSnapshot[i];
                // A sprite lying wholly outside the source bounds is skipped and never listed
                // under any tile.
                RectInt32 sourceRect = sprite.Bounds.Int32Bound;

                if (tileMathHelper.SourceBounds.IntersectsWith(sourceRect))
                {
                    // A sprite spanning several tiles is listed under each of them.
                    foreach (var p in tileMathHelper.EnumerateTileOffsets(sourceRect))
                    {
                        tileOffsetToSpriteIndicesMap.AddDryItem(p, i);
                    }
                }
            }

            for (int i = wetIndex; i < count; ++i)
            {
                Sprite<T> sprite = latestInputSnapshot[i];
                RectInt32 sourceRect = sprite.Bounds.Int32Bound;

                if (tileMathHelper.SourceBounds.IntersectsWith(sourceRect))
                {
                    foreach (var p in tileMathHelper.EnumerateTileOffsets(sourceRect))
                    {
                        tileOffsetToSpriteIndicesMap.AddWetItem(p, i);
                    }
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Its answers stay fixed while the sorter keeps updating, because it holds the sprite and map
    /// snapshots from one version. The tile math is read through the owning sorter.
    /// </summary>
    private sealed class Snapshot(
        SpriteTileSorter<T> source,
        long version,
        IWetListSnapshot<Sprite<T>> sprites,
        IWetMultiDictionarySnapshot<Point2Int32, int> tileOffsetToSpriteIndicesMapSnapshot)
        : ISpriteTileSorterSnapshot<T>
    {
        private readonly SpriteTileSorter<T> source = source;

        public long Version => version;

        public int TileEdgeLog2 => source.tileMathHelper.TileEdgeLog2;

        public IWetListSnapshot<Sprite<T>> Sprites => sprites;

        public bool IsLatest()
        {
            // Becomes false once a later GetSnapshot sees changed input and bumps the sorter's
            // version.
            return version == source.version;
        }

        public bool IsFromSameSource(ISpriteTileSorterSnapshot<T> otherSnapshot)
        {
            if (otherSnapshot is not Snapshot otherSnapshotSorter)
            {
                return false;
            }

            // Compares the owning sorters by reference; a snapshot of any other type never
            // matches.
            return source == otherSnapshotSorter.source;
        }

        /// <summary>
        /// Each TryGet method below forwards to the matching method of the captured map snapshot,
        /// with tile offsets as its keys and sprite indices as its values.
        /// </summary>
        public bool TryGetFirstSpriteIndexForTile(Point2Int32 tileOffset, out int index)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetFirstIndexForKey(tileOffset, out index);
        }

        public bool TryGetFirstSpriteIndexForTileDry(Point2Int32 tileOffset, out int index)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetFirstIndexForKeyDry(tileOffset, out index);
        }

        public bool TryGetFirstSpriteIndexForTileWet(Point2Int32 tileOffset, out int index)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetFirstIndexForKeyWet(tileOffset, out index);
        }

        public bool TryGetLastSpriteIndexForTile(Point2Int32 tileOffset, out int index)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetLastIndexForKey(tileOffset, out index);
        }

        public bool TryGetLastSpriteIndexForTileDry(Point2Int32 tileOffset, out int index)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetLastIndexForKeyDry(tileOffset, out index);
        }

        public bool TryGetLastSpriteIndexForTileWet(Point2Int32 tileOffset, out int index)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetLastIndexForKeyWet(tileOffset, out index);
        }

        public bool TryGetNextSpriteIndexForTile(int index, out int nextIndex)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetNextIndexForKey(index, out nextIndex);
        }

        public bool TryGetNextSpriteIndexForTileDry(int index, out int nextIndex)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetNextIndexForKeyDry(index, out nextIndex);
        }

        public bool TryGetNextSpriteIndexForTileWet(int index, out int nextIndex)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetNextIndexForKeyWet(index, out nextIndex);
        }

        public bool TryGetPreviousSpriteIndexForTile(int index, out int previousIndex)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetPreviousIndexForKey(index, out previousIndex);
        }

        public bool TryGetPreviousSpriteIndexForTileDry(int index, out int previousIndex)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetPreviousIndexForKeyDry(index, out previousIndex);
        }

        public bool TryGetPreviousSpriteIndexForTileWet(int index, out int previousIndex)
        {
            return tileOffsetToSpriteIndicesMapSnapshot.TryGetPreviousIndexForKeyWet(index, out previousIndex);
        }

        /// <summary>
        /// Returns the wet sprite indices whose bounds intersect rect. The path is chosen by how
        /// rect relates to the tile-snapped form of its clipped area.
        /// </summary>
        public IEnumerable<int> GetSpriteIndicesInRectWet(RectInt32 rect)
        {
            using (Systrace.BeginEvent("SpriteTileSorter::GetSpriteIndicesInRectWet"))
            {
                RectInt32 sourceRect = RectInt32.Intersect(source.tileMathHelper.SourceBounds, rect);
                RectInt32 snappedSourceRect = source.tileMathHelper.SnapSourceRectToTileEdges(sourceRect);

                bool isWidthLessThanOrEqualToTileEdge = snappedSourceRect.Width <= source.tileMathHelper.TileEdge;
                bool isHeightLessThanOrEqualToTileEdge = snappedSourceRect.Height <= source.tileMathHelper.TileEdge;

                // Rect equals its snapped form and spans at most one tile edge each way, so the
                // one tile at its location covers it exactly.
                if (isWidthLessThanOrEqualToTileEdge
                    && isHeightLessThanOrEqualToTileEdge
                    && rect == snappedSourceRect)
                {
                    // No need to perform any intersection tests.
                    Point2Int32 tileOffset = source.tileMathHelper.ConvertSourcePointToTileOffset(rect.Location);
                    return tileOffsetToSpriteIndicesMapSnapshot.GetValuesForKeyWet(tileOffset);
                }
                else if (isWidthLessThanOrEqualToTileEdge
                    && isHeightLessThanOrEqualToTileEdge
                    && snappedSourceRect.Contains(rect))
                {
                    // We can ignore a bunch of pairwise checking by intersecting with the snapped rect.
                    RectDouble rectF = (RectDouble)rect;
                    // Rect sits inside one tile-sized snapped area, so only that tile's list is
                    // read. Each entry is then tested against rect, lazily as the caller
                    // enumerates.
                    Point2Int32 tileOffset = source.tileMathHelper.ConvertSourcePointToTileOffset(rect.Location);
                    return tileOffsetToSpriteIndicesMapSnapshot.GetValuesForKeyWet(tileOffset)
                        .Where(spriteIndex => rectF.IntersectsWith(sprites[spriteIndex].Bounds));
                }
                else
                {
                    return GetSpriteIndicesInRectWetSlow(rect);
                }
            }
        }

        /// <summary>
        /// Indices from all covered tiles are gathered, sorted ascending and de-duplicated before
        /// testing, since a sprite can appear under several tiles. Example: tiles holding 3,7 and
        /// 7,9 gather 3,7,7,9, and 7 is tested and kept once.
        /// </summary>
        private IEnumerable<int> GetSpriteIndicesInRectWetSlow(RectInt32 rect)
        {
            RectDouble rectF = (RectDouble)rect;

            // The pooled list is itself the returned sequence; kept indices are compacted into its
            // front.
            PooledNativeList<int> spriteIndices = PooledNativeList<int>.Get();

            foreach (var tileOffset in source.tileMathHelper.EnumerateTileOffsets(rect))
            {
                spriteIndices.AddRange(tileOffsetToSpriteIndicesMapSnapshot.GetValuesForKeyWet(tileOffset).GetEnumerator());
            }

            ListAlgorithms.Sort<int, PooledNativeListStruct<int>, Int32Comparer>(spriteIndices.AsStruct(), new Int32Comparer());

            // -1 serves as the no-previous marker because sprite indices start at 0.
            int prev = -1;
            int outputCount = 0;

            for (int i = 0, spriteIndicesCount = spriteIndices.Count; i < spriteIndicesCount; ++i)
            {
                int t = spriteIndices[i];

                if (t != prev)
                {
                    if (rectF.IntersectsWith(sprites[t].Bounds))
                    {
                        // outputCount never exceeds i, so each write lands on an element already
                        // read.
                        spriteIndices[outputCount] = t;
                        ++outputCount;
                    }

                    prev = t;
                }
            }

            // Truncates the list to the kept indices.
            spriteIndices.Count = outputCount;

            return spriteIndices;
        }

        /// <summary>
        /// Same three paths as the wet query, over the dry entries.
        /// </summary>
        public IEnumerable<int> GetSpriteIndicesInRectDryReverse(RectInt32 rect)
        {
            using (Systrace.BeginEvent("SpriteTileSorter::GetSpriteIndicesInRectDryReverse"))
            {
                RectInt32 sourceRect = RectInt32.Intersect(source.tileMathHelper.SourceBounds, rect);
                RectInt32 snappedSourceRect = source.tileMathHelper.SnapSourceRectToTileEdges(sourceRect);

                bool isWidthLessThanOrEqualToTileEdge = snappedSourceRect.Width <= source.tileMathHelper.TileEdge;
                bool isHeightLessThanOrEqualToTileEdge = snappedSourceRect.Height <= source.tileMathHelper.TileEdge;

                if (isWidthLessThanOrEqualToTileEdge
                    && isHeightLessThanOrEqualToTileEdge
                    && rect == snappedSourceRect)
                {
                    // No need to perform any intersection tests.
                    Point2Int32 tileOffset = source.tileMathHelper.ConvertSourcePointToTileOffset(rect.Location);
                    return tileOffsetToSpriteIndicesMapSnapshot.GetValuesForKeyDryReverse(tileOffset);
                }
                else if (isWidthLessThanOrEqualToTileEdge
                    && isHeightLessThanOrEqualToTileEdge
                    && snappedSourceRect.Contains(rect))
                {
                    // We can ignore a bunch of pairwise checking by intersecting with the snapped rect.
                    RectDouble rectF = (RectDouble)rect;
                    Point2Int32 tileOffset = source.tileMathHelper.ConvertSourcePointToTileOffset(rect.Location);
                    return tileOffsetToSpriteIndicesMapSnapshot.GetValuesForKeyDryReverse(tileOffset)
                        .Where(spriteIndex => rectF.IntersectsWith(sprites[spriteIndex].Bounds));
                }
                else
                {
                    return GetSpriteIndicesInRectDryReverseSlow(rect);
                }
            }
        }

        /// <summary>
        /// Mirrors the wet slow path but sorts descending, so the result runs from the highest
        /// index to the lowest. Example: tiles holding 9,7 and 7,3 yield 9,7,3 before filtering.
        /// </summary>
        private IEnumerable<int> GetSpriteIndicesInRectDryReverseSlow(RectInt32 rect)
        {
            RectDouble rectF = (RectDouble)rect;

            PooledNativeList<int> spriteIndices = PooledNativeList<int>.Get();

            foreach (var tileOffset in source.tileMathHelper.EnumerateTileOffsets(rect))
            {
                spriteIndices.AddRange(tileOffsetToSpriteIndicesMapSnapshot.GetValuesForKeyDryReverse(tileOffset).GetEnumerator());
            }

            ListAlgorithms.Sort<int, PooledNativeListStruct<int>, Int32ReverseComparer>(spriteIndices.AsStruct(), new Int32ReverseComparer());

            // Duplicates are still adjacent after a descending sort, so the same prev check
            // removes them.
            int prev = -1;
            int outputCount = 0;

            for (int i = 0, spriteIndicesCount = spriteIndices.Count; i < spriteIndicesCount; ++i)
            {
                int t = spriteIndices[i];

                if (t != prev)
                {
                    if (rectF.IntersectsWith(sprites[t].Bounds))
                    {
                        spriteIndices[outputCount] = t;
                        ++outputCount;
                    }

                    prev = t;
                }
            }

            spriteIndices.Count = outputCount;

            return spriteIndices;
        }

        /// <summary>
        /// Struct comparers are passed as generic arguments to ListAlgorithms.Sort.
        /// </summary>
        private readonly struct Int32Comparer : IComparer<int>
        {
            public int Compare(int x, int y) => x.CompareTo(y);
        }

        private readonly struct Int32ReverseComparer : IComparer<int>
        {
            /// <summary>
            /// Negating the comparison sorts larger indices first.
            /// </summary>
            public int Compare(int x, int y) => -x.CompareTo(y);
        }
    }
}
