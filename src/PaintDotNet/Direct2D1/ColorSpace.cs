namespace PaintDotNet.Direct2D1;

/// <summary>
/// The colour space of a colour context or of a gradient's interpolation; the values are those of
/// <c>D2D1_COLOR_SPACE</c>.
/// </summary>
public enum ColorSpace
{
    /// <summary>
    /// The colour space is given by an ICC profile.
    /// </summary>
    Custom = 0,
    Srgb = 1,
    ScRgb = 2,
}
