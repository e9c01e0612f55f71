/*
 * Lists the Gaussian blur's speed-versus-quality settings, fastest first, as values 0 to 2.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum GaussianBlurOptimization
{
    Speed = 0,
    Balanced = 1,
    Quality = 2,
}
