/*
 * Border edge modes numbered 0 to 3; Soft is another name for Transparent.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_BORDER_EDGE_MODE
    public enum BorderEdgeMode2
    {
        Clamp = 0,
        Wrap = 1,
        Mirror = 2,
        Transparent = 3,
        Soft = Transparent
    }
}
