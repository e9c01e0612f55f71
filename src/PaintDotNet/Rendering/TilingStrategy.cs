namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Splits rendering work into square tiles or full-width rows.
    /// </summary>
    internal enum TilingStrategy
    {
        Tiles,
        HorizontalSlices,
        Squarish,

        /// <summary>
        /// Square tiles in row-major order; the name GetTiles(size, tilingStrategy, ...) uses.
        /// </summary>
        RegularGrid = Tiles,

        /// <summary>
        /// Square tiles: the name RectInt32Extensions.GetTiles uses.
        /// </summary>
        Tile16x16 = Tiles,

        /// <summary>
        /// The strategy taken when the caller names none: a regular grid of square tiles.
        /// </summary>
        Default = RegularGrid,

        /// <summary>
        /// Lets the copy choose the split from how the work is used (slices for row-ordered
        /// sources, tiles otherwise) instead of the caller fixing one.
        /// </summary>
        UsageBased,
    }
}
