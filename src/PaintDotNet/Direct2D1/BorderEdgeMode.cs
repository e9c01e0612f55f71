namespace PaintDotNet.Direct2D1;

/// <summary>
/// How the border effect extends an image past its edges; the values are those of <c>D2D1_BORDER_EDGE_MODE</c>.
/// </summary>
public enum BorderEdgeMode
{
    Clamp = 0,
    Wrap = 1,
    Mirror = 2,
}
