namespace PaintDotNet.Direct2D1;

/// <summary>
/// Managed representation of <c>D2D1_LINE_JOIN</c>.
/// </summary>
public enum LineJoin
{
    Miter = 0,
    Bevel = 1,
    Round = 2,
    /// <summary>
    /// MiterOrBevel uses a miter unless the miter limit is exceeded, then a bevel.
    /// </summary>
    MiterOrBevel = 3,
}
