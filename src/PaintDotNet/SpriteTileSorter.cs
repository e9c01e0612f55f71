/*
 * Sorts sprites into square tiles over a render target so queries can find the sprites that may
 * touch a tile or rectangle without scanning all of them. Add appends every sprite and gives it
 * the next index. It indexes the sprite per tile and grows AllSpriteBounds only when the sprite's
 * integer bound overlaps the target. Queries read those per-tile index lists. An aligned rectangle
 * the size of one tile returns that tile's list directly. A rectangle inside one tile filters that
 * list. A larger rectangle merges several tiles, orders the results and drops duplicates. No shown
 * member removes sprites, so indices stay stable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet
{
    internal sealed class SpriteTileSorter<T>
    {
        private TileMathHelper tileMathHelper;

        private readonly List<Sprite<T>> sprites;
        /// <summary>
        /// A read-only view over the same list, so Sprites shows later Adds without copying.
        /// </summary>
        private readonly IReadOnlyList<Sprite<T>> spritesRO;
        /// <summary>
        /// Maps a tile's column/row offset to the indices of the sprites whose integer bounds reach
        /// that tile. A tile that no sprite touches has no entry.
        /// </summary>
        private DictionarySlim<Point2Int32, List<int>> tileOffsetToSpriteIndexListMap;
        /// <summary>
        /// Union of the bounds of the sprites that overlapped the target; it starts out Empty.
        /// </summary>
        private RectDouble allSpriteBounds;

        public SpriteTileSorter(SizeInt32 renderTargetSize, int tileEdgeLog2)
        {
            Validate.Begin()
                .IsPositive(renderTargetSize.Width, nameof(renderTargetSize.Width))
                .IsPositive(renderTargetSize.Height, nameof(renderTargetSize.Height))
                .IsNotNegative(tileEdgeLog2, nameof(tileEdgeLog2))
                .Check();

            this.tileMathHelper = new TileMathHelper(renderTargetSize.Width, renderTargetSize.Height, tileEdgeLog2);
            this.sprites = new List<Sprite<T>>();
            this.spritesRO = new ReadOnlyCollection<Sprite<T>>(this.sprites);
            this.tileOffsetToSpriteIndexListMap = new DictionarySlim<Point2Int32, List<int>>();
            this.allSpriteBounds = RectDouble.Empty;
        }

        public SizeInt32 RenderTargetSize => this.tileMathHelper.SourceSize;

        public int TileEdgeLog2 => this.tileMathHelper.TileEdgeLog2;

        public IReadOnlyList<Sprite<T>> Sprites => this.spritesRO;

        public RectDouble AllSpriteBounds => this.allSpriteBounds;

        public bool Add(Sprite<T> sprite)
        {
            // The index is taken before appending, and the sprite is stored even if it misses the
            // target, so positions in Sprites match the order of Add calls.
            int spriteIndex = this.sprites.Count;
            this.sprites.Add(sprite);

            RectInt32 spriteBoundsInt = sprite.Bounds.Int32Bound;
            // A sprite entirely outside the target returns false. It keeps its index in Sprites
            // but sits in no tile and does not affect AllSpriteBounds.
            if (!this.tileMathHelper.SourceBounds.IntersectsWith(spriteBoundsInt))
            {
                return false;
            }

            RectDouble newAllSpriteBounds = RectDouble.Union(this.allSpriteBounds, sprite.Bounds);
            this.allSpriteBounds = newAllSpriteBounds;

            // A sprite spanning several tiles is recorded in each of them, which is why the
            // multi-tile query has to remove duplicates.
            foreach (Point2Int32 tileOffset in this.tileMathHelper.EnumerateTileOffsets(spriteBoundsInt))
            {
                AddSpriteToTile(tileOffset, spriteIndex);
            }

            return true;
        }

        private void AddSpriteToTile(Point2Int32 tileOffset, int spriteIndex)
        {
            this.tileMathHelper.VerifyTileOffset(tileOffset);

            if (!this.tileOffsetToSpriteIndexListMap.TryGetValue(tileOffset, out List<int>? spriteIndexList))
            {
                spriteIndexList = new List<int>(1);
                this.tileOffsetToSpriteIndexListMap.Add(tileOffset, spriteIndexList);
            }

            spriteIndexList.Add(spriteIndex);
        }

        public IList<int> GetSpriteIndicesInTile(int tileColumn, int tileRow)
        {
            return GetSpriteIndicesInTile(new Point2Int32(tileColumn, tileRow));
        }

        public IList<int> GetSpriteIndicesInTile(Point2Int32 tileOffset)
        {
            this.tileMathHelper.VerifyTileOffset(tileOffset);

            if (!this.tileOffsetToSpriteIndexListMap.TryGetValue(tileOffset, out List<int>? spriteIndexList))
            {
                // A tile with no entry returns the shared empty array instead of allocating a
                // list.
                return Array.Empty<int>();
            }
            else
            {
                return new ListSegment<int>(spriteIndexList, 0, spriteIndexList.Count);
            }
        }

        public IList<int> GetSpriteIndicesInRect(RectInt32 bounds)
        {
            IEnumerable<int> result = GetSpriteIndicesInRectImpl(bounds);

            // The whole-tile path already yields an IList and is returned without copying. The
            // filtered and merged paths are lazy sequences, so ToList makes their filtering run
            // before this method returns.
            if (result is IList<int> rList)
            {
                return rList;
            }
            else
            {
                return result.ToList();
            }
        }

        private IEnumerable<int> GetSpriteIndicesInRectImpl(RectInt32 bounds)
        {
            // The bounds equal their intersection with the target only when they lie fully inside
            // it. For example, with a 100x100 target, (90,0,20,10) intersects to (90,0,10,10) and
            // throws.
            if (RectInt32.Intersect(this.tileMathHelper.SourceBounds, bounds) != bounds)
            {
                throw new ArgumentOutOfRangeException("bounds must be clipped to the bounds of the render target");
            }

            RectInt32 tileAlignedBounds = this.tileMathHelper.SnapSourceRectToTileEdges(bounds);
            // The snapped rectangle is treated as a single tile when neither of its sides exceeds
            // TileEdge.
            bool tileAligned = tileAlignedBounds.Width <= this.tileMathHelper.TileEdge && tileAlignedBounds.Height <= this.tileMathHelper.TileEdge;

            // The request is exactly one whole tile, so the tile's list is returned as is, with no
            // per-sprite intersection test.
            if (tileAligned && bounds == tileAlignedBounds)
            {
                // The bounds are tile-aligned and match a "nice fit tile", so we can just return the sprite at the tile directly
                Point2Int32 tileOffset = this.tileMathHelper.ConvertSourcePointToTileOffset(bounds.Location);
                return GetSpriteIndicesInTile(tileOffset);
            }
            else if (tileAligned && tileAlignedBounds.Contains(bounds))
            {
                // The bounds are one tile and we need to return all sprites at the tile but clipped to the bounds, so we need to filter the ones that don't fall into the bounds
                RectDouble boundsF = (RectDouble)bounds;
                Point2Int32 tileOffset = this.tileMathHelper.ConvertSourcePointToTileOffset(bounds.Location);
                // The request covers only part of one tile. The tile's candidates are filtered
                // lazily to those whose double bounds intersect the request, since a listed sprite
                // may touch only another part of the tile.
                return
                    GetSpriteIndicesInTile(tileOffset)
                    .Where((int spriteIndex) => boundsF.IntersectsWith(this.sprites[spriteIndex].Bounds))
                    ;
            }
            else
            {
                // The request spans more than one tile.
                return GetSpriteIndicesInRectSlow(bounds);
            }
        }

        private IEnumerable<int> GetSpriteIndicesInRectSlow(RectInt32 bounds)
        {
            RectDouble boundsF = (RectDouble)bounds;

            // Concatenates the index lists of every overlapped tile. A sprite listed in two of
            // these tiles appears twice.
            IEnumerable<int> unsortedResults =
                this.tileMathHelper
                .EnumerateTileOffsets(bounds)
                .Select((Point2Int32 tileOffset) => GetSpriteIndicesInTile(tileOffset))
                .SelectMany()
                ;

            // The duplicate check below compares each index only with the previous one, so it
            // relies on equal indices being adjacent after this ordering.
            IEnumerable<int> sortedResults =
                unsortedResults
                .OrderBySelf();

            // -1 never matches a real index, so the first index is always taken as new.
            int previousSpriteIndex = -1;
            foreach (int spriteIndex in sortedResults)
            {
                if (spriteIndex != previousSpriteIndex)
                {
                    Sprite<T> sprite = this.sprites[spriteIndex];
                    // Each distinct sprite is still tested against the exact rectangle, because a
                    // tile's list holds sprites that touch any part of that tile.
                    if (boundsF.IntersectsWith(sprite.Bounds))
                    {
                        yield return spriteIndex;
                    }

                    previousSpriteIndex = spriteIndex;
                }
            }
        }
    }
}
