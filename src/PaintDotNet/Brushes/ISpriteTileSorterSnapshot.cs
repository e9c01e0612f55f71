using PaintDotNet.Collections;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Brushes;

/// <summary>
/// Read-only sprite lookup grouped by tile, over dry and wet sprite sets.
/// </summary>
internal interface ISpriteTileSorterSnapshot<T>
{
    long Version { get; }

    /// <summary>
    /// Tile edge is 1 &lt;&lt; TileEdgeLog2 pixels; e.g. 6 gives 64-pixel tiles.
    /// </summary>
    int TileEdgeLog2 { get; }

    IWetListSnapshot<Sprite<T>> Sprites { get; }

    bool IsLatest();

    /// <summary>
    /// Check this before comparing Versions or reusing indices across two snapshots.
    /// </summary>
    bool IsFromSameSource(ISpriteTileSorterSnapshot<T> otherSnapshot);

    /// <summary>
    /// Start a walk with First/Last, then chain the Next/Previous methods below until they return
    /// false.
    /// </summary>
    bool TryGetFirstSpriteIndexForTile(Point2Int32 tileOffset, out int index);

    bool TryGetFirstSpriteIndexForTileDry(Point2Int32 tileOffset, out int index);

    bool TryGetFirstSpriteIndexForTileWet(Point2Int32 tileOffset, out int index);

    bool TryGetLastSpriteIndexForTile(Point2Int32 tileOffset, out int index);

    bool TryGetLastSpriteIndexForTileDry(Point2Int32 tileOffset, out int index);

    bool TryGetLastSpriteIndexForTileWet(Point2Int32 tileOffset, out int index);

    /// <exception cref="IndexOutOfRangeException" />
    bool TryGetNextSpriteIndexForTile(int index, out int nextIndex);

    /// <exception cref="IndexOutOfRangeException" />
    bool TryGetNextSpriteIndexForTileDry(int index, out int nextIndex);

    /// <exception cref="IndexOutOfRangeException" />
    bool TryGetNextSpriteIndexForTileWet(int index, out int nextIndex);

    /// <exception cref="IndexOutOfRangeException" />
    bool TryGetPreviousSpriteIndexForTile(int index, out int previousIndex);

    /// <exception cref="IndexOutOfRangeException" />
    bool TryGetPreviousSpriteIndexForTileDry(int index, out int previousIndex);

    /// <exception cref="IndexOutOfRangeException" />
    bool TryGetPreviousSpriteIndexForTileWet(int index, out int previousIndex);

    /// <summary>
    /// Returns an enumerable listing the indices of the sprites that may intersect the specified rectangle.
    /// This should rarely, if ever, be needed.
    /// </summary>
    IEnumerable<int> GetSpriteIndicesInRectWet(RectInt32 rect);

    /// <summary>
    /// Returns an enumerable listing the indices of the sprites that may intersect the specified rectangle.
    /// It is guaranteed to be in reverse order. This should rarely, if ever, be needed.
    /// </summary>
    IEnumerable<int> GetSpriteIndicesInRectDryReverse(RectInt32 rect);
}
