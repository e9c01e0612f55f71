namespace PaintDotNet.UI.Media;

/// <summary>
/// The shape where two stroked segments meet; the values match Direct2D's line join.
/// </summary>
public enum PenLineJoin
{
    Miter = 0,
    Bevel = 1,
    Round = 2,
    MiterOrBevel = 3
}
