/*
 * Numbers the emboss effect's two properties, height and direction, as indices.
 */
namespace PaintDotNet.Direct2D1.EffectProperties;

public enum EmbossProperty
{
    Height = 0,
    Direction = 1,
}
