/*
 * Whether grayscale input is treated as linear (0) or as sRGB (1).
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_GRAYSCALE_INPUT_GAMMA
    public enum GrayscaleInputGamma2
    {
        Linear = 0,
        Srgb = 1
    }
}
