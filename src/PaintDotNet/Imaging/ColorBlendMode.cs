namespace PaintDotNet.Imaging;

/// <summary>
/// How a source colour is blended onto a destination colour. The values are those of
/// <see cref="LayerBlendMode"/> and of the ordinary modes of ContentBlendMode, which are cast to
/// this type by number.
/// </summary>
public enum ColorBlendMode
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
