/*
 * Alpha mode for the bokeh blur, premultiplied or straight, numbered from 1.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    public enum BokehBlurAlphaMode
    {
        Premultiplied = 1,
        Straight = 2
    }
}
