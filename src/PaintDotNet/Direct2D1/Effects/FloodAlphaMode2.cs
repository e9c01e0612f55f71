/*
 * Alpha mode for the flood effect, premultiplied or straight, numbered from 1.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_FLOOD_ALPHA_MODE
    public enum FloodAlphaMode2
    {
        Premultiplied = 1,
        Straight = 2
    }
}
