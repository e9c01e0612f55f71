/*
 * Two-argument HLSL intrinsics; blank lines separate the component-wise ones, the scalar-result
 * Distance and Dot, and Cross.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_HLSL_BINARY_FUNCTION
    public enum HlslBinaryFunction
    {
        Atan2 = 0,
        Fmod = 1,
        Ldexp = 2,
        Max = 3,
        Min = 4,
        Pow = 5,
        Reflect = 6,
        Step = 7,

        Distance = 8,
        Dot = 9,

        Cross = 10
    }
}
