namespace PaintDotNet.Direct2D1;

/// <summary>
/// Whether gradient colours are interpolated with straight or premultiplied alpha; the values are
/// those of <c>D2D1_COLOR_INTERPOLATION_MODE</c>.
/// </summary>
public enum ColorInterpolationMode
{
    Straight = 0,
    Premultiplied = 1,
}
