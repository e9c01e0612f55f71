/*
 * Edge handling for the bokeh blur map; Wrap is 1, Mirror 2, despite order.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_BORDER_EDGE_MODE
    public enum BokehBlurMapEdgeMode
    {
        Clamp = 0,
        Mirror = 2,
        Wrap = 1,
        Transparent = 3,
    }
}
