/*
 * Lists the blend modes a layer can carry, each of which maps to a MixMode.
 */
namespace PaintDotNet;

public enum LayerBlendMode
{
    Normal,
    Multiply,
    Additive,
    ColorBurn,
    ColorDodge,
    Reflect,
    Glow,
    Overlay,
    Difference,
    Negation,
    Lighten,
    Darken,
    Screen,
    Xor
}
