/*
 * Indexes the Gaussian blur effect's standard deviation, optimization and border mode properties.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum GaussianBlurProperty
{
    StandardDeviation = 0,
    Optimization = 1,
    BorderMode = 2
}
