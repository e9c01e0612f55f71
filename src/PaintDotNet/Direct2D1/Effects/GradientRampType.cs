/*
 * Gradient ramp shapes: a linear ramp or a one-minus-cosine curve.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal enum GradientRampType
    {
        Linear = 0,
        OneMinusCos = 1
    }
}
