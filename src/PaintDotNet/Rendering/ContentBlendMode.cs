/*
 * Blend modes numbered 0 for Normal through 13 for Xor, with Overwrite set apart at 0x1000000.
 */
namespace PaintDotNet.Rendering
{
    internal enum ContentBlendMode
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
        Xor,
        Overwrite = 0x1000000
    }
}
