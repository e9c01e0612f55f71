/*
 * Unary HLSL operators numbered 0 to 8: float and integer negation, bitwise NOT, and the six casts
 * between float, int and uint.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_HLSL_UNARY_OPERATOR
    public enum HlslUnaryOperator
    {
        Negate = 0,
        NegateAsInt = 1,
        BitwiseNot = 2,
        CastFloatToInt = 3,
        CastFloatToUInt = 4,
        CastIntToFloat = 5,
        CastIntToUInt = 6,
        CastUIntToFloat = 7,
        CastUIntToInt = 8
    }
}
