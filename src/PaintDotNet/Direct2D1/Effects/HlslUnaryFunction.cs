/*
 * One-argument HLSL intrinsic selector numbered 0 to 39. Each derivative axis comes in plain,
 * high-precision and low-precision forms. Frexp and Modf each appear twice because those HLSL
 * functions yield two results, one of them through an out parameter, so each entry picks one of
 * the two.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_HLSL_UNARY_FUNCTION
    public enum HlslUnaryFunction
    {
        Abs = 0,
        Acos = 1,
        Asin = 2,
        Atan = 3,
        Ceil = 4,
        Cos = 5,
        Cosh = 6,
        Degrees = 7,
        DerivativeOfDx = 8,
        DerivativeOfDxHighPrecision = 9,
        DerivativeOfDxLowPrecision = 10,
        DerivativeOfDy = 11,
        DerivativeOfDyHighPrecision = 12,
        DerivativeOfDyLowPrecision = 13,
        Exp = 14,
        Exp2 = 15,
        Floor = 16,
        Frac = 17,
        Fwidth = 18,
        Log = 19,
        Log2 = 20,
        Log10 = 21,
        Normalize = 22,
        Radians = 23,
        Rcp = 24,
        Round = 25,
        Rsqrt = 26,
        Saturate = 27,
        Sign = 28,
        Sin = 29,
        Sinh = 30,
        Sqrt = 31,
        Tan = 32,
        Tanh = 33,
        Trunc = 34,
        Length = 35,
        FrexpMantissaPortion = 36,
        FrexpExponentPortion = 37,
        /// <summary>
        /// Has no explicit value, so it takes 38, one more than FrexpExponentPortion.
        /// </summary>
        ModfIntegerPortion,
        /// <summary>
        /// Implicitly 39, which makes this the highest value in the enum.
        /// </summary>
        ModfFractionalPortion
    }
}
