/*
 * Speed versus quality setting for the Gaussian blur, from Speed 0 to HighQuality 3.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_GAUSSIANBLUR_OPTIMIZATION
    public enum GaussianBlurOptimization2
    {
        Speed = 0,
        Balanced = 1,
        Quality = 2,
        HighQuality = 3
    }
}
