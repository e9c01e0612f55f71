/*
 * Gives the flood effect's only property, its color, index zero.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum FloodProperty
{
    Color = 0,
}
