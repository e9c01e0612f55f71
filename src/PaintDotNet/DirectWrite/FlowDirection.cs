namespace PaintDotNet.DirectWrite;

/// <summary>
/// The direction in which lines of text follow each other; values equal the native DWRITE_FLOW_DIRECTION.
/// </summary>
public enum FlowDirection
{
    TopToBottom = 0,
    BottomToTop = 1,
    LeftToRight = 2,
    RightToLeft = 3,
}
