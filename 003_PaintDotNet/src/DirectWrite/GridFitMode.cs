namespace PaintDotNet.DirectWrite;

/// <summary>
/// Whether glyph outlines are snapped to the pixel grid; the values are those of
/// <c>DWRITE_GRID_FIT_MODE</c>.
/// </summary>
public enum GridFitMode
{
    /// <summary>
    /// The choice is made from the font's gasp table and the size.
    /// </summary>
    Default = 0,
    Disabled = 1,
    Enabled = 2,
}
