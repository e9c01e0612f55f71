namespace PaintDotNet.UI.Media;

/// <summary>
/// The shape at the end of a stroked line or dash; the values match Direct2D's cap style.
/// </summary>
public enum PenLineCap
{
    Flat = 0,
    Square = 1,
    Round = 2,
    Triangle = 3
}
