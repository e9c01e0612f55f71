/*
 * Bokeh blur edge handling; Wrap is 1 and Mirror 2, despite their declaration order.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_BORDER_EDGE_MODE
    public enum BokehBlurEdgeMode
    {
        Clamp = 0,
        Mirror = 2,
        Wrap = 1,
        Transparent = 3,
    }
}
