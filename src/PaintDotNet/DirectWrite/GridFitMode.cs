namespace PaintDotNet.DirectWrite;

/// <summary>
/// Whether glyph outlines are fitted to the pixel grid; values equal the native DWRITE_GRID_FIT_MODE.
/// Default lets the rendering mode and font decide.
/// </summary>
public enum GridFitMode
{
    Default = 0,
    Disabled = 1,
    Enabled = 2,
}
