namespace PaintDotNet.Rendering;

/// <summary>
/// Which of the two arcs between an arc segment's end points is drawn: the one sweeping less than
/// 180 degrees, or the one sweeping more. The values match Direct2D's arc size.
/// </summary>
public enum ArcSize
{
    Small = 0,
    Large = 1,

    // The older names.
    SmallArc = Small,
    LargeArc = Large
}
