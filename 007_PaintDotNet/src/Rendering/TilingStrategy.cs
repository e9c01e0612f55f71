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
    }
}
