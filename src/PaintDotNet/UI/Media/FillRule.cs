namespace PaintDotNet.UI.Media;

/// <summary>
/// How the inside of a shape whose figures overlap is decided. The values match Direct2D's fill
/// mode (EvenOdd is Alternate, Nonzero is Winding), so the two convert by a cast.
/// </summary>
public enum FillRule
{
    /// <summary>
    /// A point is inside when a ray from it crosses the outline an odd number of times.
    /// </summary>
    EvenOdd = 0,

    /// <summary>
    /// A point is inside when the outline winds around it a nonzero number of times, counting
    /// clockwise crossings against counterclockwise ones.
    /// </summary>
    Nonzero = 1
}
