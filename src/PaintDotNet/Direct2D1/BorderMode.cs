namespace PaintDotNet.Direct2D1;

/// <summary>
/// How an effect treats the edges of its output; the values are those of <c>D2D1_BORDER_MODE</c>.
/// </summary>
public enum BorderMode
{
    /// <summary>
    /// The edges fade out to transparent, as if the image were padded with transparent black.
    /// </summary>
    Soft = 0,

    /// <summary>
    /// The output is clipped to the bounds of the input, so the edges stay opaque.
    /// </summary>
    Hard = 1,
}
