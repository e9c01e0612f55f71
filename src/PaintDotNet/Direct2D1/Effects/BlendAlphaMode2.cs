/*
 * Alpha mode for the blend effect, premultiplied or straight, numbered from 1.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_BLEND_ALPHA_MODE
    public enum BlendAlphaMode2
    {
        Premultiplied = 1,
        Straight = 2
    }
}
