namespace PaintDotNet.Direct2D1;

/// <summary>
/// Whether colour bitmap glyphs are snapped to whole pixels when drawn; the values are those of
/// <c>D2D1_COLOR_BITMAP_GLYPH_SNAP_OPTION</c>.
/// </summary>
public enum ColorBitmapGlyphSnapOption
{
    /// <summary>
    /// The glyph is snapped to the pixel grid, and its scale to the nearest integer when the
    /// transform allows.
    /// </summary>
    Default = 0,

    /// <summary>
    /// No snapping, so the glyph may be drawn at fractional positions and scales.
    /// </summary>
    Disable = 1,
}
