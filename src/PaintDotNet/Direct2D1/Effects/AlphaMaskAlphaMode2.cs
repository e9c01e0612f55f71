/*
 * Alpha mode for the alpha mask effect; values start at 1, so zero is unnamed.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_ALPHAMASK_ALPHA_MODE
    public enum AlphaMaskAlphaMode2
    {
        Premultiplied = 1,
        Straight = 2
    }
}
