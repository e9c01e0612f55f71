/*
 * Blend operations numbered 0 to 7, from additive through min, max and two XOR variants.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    public enum BlendMode2
    {
        Additive = 0,
        Reflect = 1,
        Glow = 2,
        Negation = 3,
        Min = 4,
        Max = 5,
        XorInt8 = 6,
        XorInt16 = 7
    }
}
