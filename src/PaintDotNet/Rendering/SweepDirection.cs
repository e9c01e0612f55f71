namespace PaintDotNet.Rendering;

/// <summary>
/// The direction an arc is drawn in from its start point; the values match Direct2D's sweep
/// direction.
/// </summary>
public enum SweepDirection
{
    Counterclockwise = 0,
    Clockwise = 1
}
