using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

/// <summary>
/// Entry points for the allocation-free tile and strip enumerators; rectangle overloads keep the
/// given origin, size and width/height overloads start at (0, 0).
/// </summary>
internal static class Tiling
{
   /// <summary>
   /// An exponent of 7 gives 128 by 128 tiles.
   /// </summary>
   public const int DefaultTileEdgeLog2 = 7;

   /// <summary>
   /// Allocation-free. Enumerates the tile rectangles that exactly cover the given rectangle.
   /// </summary>
   /// <param name="size">The rectangle to tile.</param>
   /// <param name="tileEdgeLog2">
   /// The power of 2 exponent to tile with. E.g., a
   /// value of 7 would mean 128 (i.e. 1 &lt;&lt; 7) by 128 tiles.
   /// </param>
   [MethodImpl (MethodImplOptions.AggressiveInlining)]
   public static TileRectEnumerable EnumerateTiles (SizeInt32 size, int tileEdgeLog2)
   {
      // The first tile's top-left corner is the origin, and every tile lies within width by height
      // from there.
      return new TileRectEnumerable (0, 0, size.width, size.height, tileEdgeLog2);
   }

   /// <summary>
   /// Allocation-free. Enumerates the tile rectangles that exactly cover the given rectangle.
   /// </summary>
   /// <param name="width">The width of the rectangle to tile.</param>
   /// <param name="height">The height of the rectangle to tile.</param>
   /// <param name="tileEdgeLog2">
   /// The power of 2 exponent to tile with. E.g., a
   /// value of 7 would mean 128 (i.e. 1 &lt;&lt; 7) by 128 tiles.
   /// </param>
   [MethodImpl (MethodImplOptions.AggressiveInlining)]
   public static TileRectEnumerable EnumerateTiles (int width, int height, int tileEdgeLog2)
   {
      return new TileRectEnumerable (0, 0, width, height, tileEdgeLog2);
   }

   /// <summary>
   /// Allocation-free. Enumerates the tile rectangles that exactly cover the given rectangle.
   /// </summary>
   /// <param name="rect">The rectangle to tile.</param>
   /// <param name="tileEdgeLog2">
   /// The power of 2 exponent to tile with. E.g., a
   /// value of 7 would mean 128 (i.e. 1 &lt;&lt; 7) by 128 tiles.
   /// </param>
   [MethodImpl (MethodImplOptions.AggressiveInlining)]
   public static TileRectEnumerable EnumerateTiles (RectInt32 rect, int tileEdgeLog2)
   {
      return new TileRectEnumerable (rect.x, rect.y, rect.width, rect.height, tileEdgeLog2);
   }

   /// <summary>
   /// Enumerates horizontal strip rectangles for the given bounds.
   /// </summary>
   /// <param name="rect">The rectangle to split into strips.</param>
   /// <param name="stripHeight">The height of each strip.</param>
   [MethodImpl (MethodImplOptions.AggressiveInlining)]
   public static HorizontalStripEnumerator EnumerateHorizontalStrips (
      RectInt32 rect,
      int stripHeight)
   {
      // Strips take a plain pixel height rather than a power of 2 exponent like the tile
      // overloads.
      return new HorizontalStripEnumerator (rect.x, rect.y, rect.width, rect.height, stripHeight);
   }
}
