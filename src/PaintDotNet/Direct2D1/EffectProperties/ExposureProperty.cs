/*
 * Gives the exposure effect's single property, its exposure value, index zero.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum ExposureProperty
{
    ExposureValue = 0,
}
