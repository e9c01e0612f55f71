namespace PaintDotNet.UI.Media;

/// <summary>
/// What marks text that is trimmed: nothing (the text is cut off) or an ellipsis.
/// </summary>
public enum TextTrimmingStyle
{
    Clip,
    Ellipsis
}
