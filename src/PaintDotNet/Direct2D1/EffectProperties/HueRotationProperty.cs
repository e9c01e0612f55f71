/*
 * Gives the hue-rotation effect's only property, its angle, index zero.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum HueRotationProperty
{
    Angle = 0,
}
