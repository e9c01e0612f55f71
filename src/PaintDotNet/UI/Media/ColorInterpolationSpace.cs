namespace PaintDotNet.UI.Media;

/// <summary>
/// The space a gradient's colors are blended in; the values match Direct2D's gradient stop gamma
/// (gamma 2.2 for sRGB, gamma 1.0 for linear).
/// </summary>
public enum ColorInterpolationSpace
{
    Srgb = 0,
    Linear = 1
}
