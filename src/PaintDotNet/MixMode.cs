namespace PaintDotNet;

/// <summary>
/// The program's own mix modes, the ones users pick for layers and effects. Not to be confused
/// with PaintDotNet.Direct2D1.Effects.MixMode (the Direct2D mix effect's modes): in namespace
/// PaintDotNet and those under it this one is found first; the other is reached inside
/// PaintDotNet.Direct2D1.Effects or by its full name.
/// </summary>
public enum MixMode
{
    Normal,
    Multiply,
    Addition,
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
    Xor,

    /// <summary>
    /// Xor as older versions computed it; read from old files, shown as Xor.
    /// </summary>
    XorLegacy
}
