using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    // Normalized conversions: a float from 0 to 1 stands for the whole range of a byte or a
    // ushort. Values are clamped to [0, 1] (NaN gives 0), scaled and rounded to nearest, as the
    // vector conversions of VectorUtil do, so that the scalar tails of the operators match their
    // vector paths.
    public static partial class FloatUtil
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static byte ConvertToNormalizedByte(float value)
        {
            float clamped = value >= 0 ? Math.Min(value, 1.0f) : 0.0f;
            return (byte)((clamped * byte.MaxValue) + 0.5f);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ushort ConvertToNormalizedUInt16(float value)
        {
            float clamped = value >= 0 ? Math.Min(value, 1.0f) : 0.0f;
            return (ushort)((clamped * ushort.MaxValue) + 0.5f);
        }

        /// <summary>Converts each float of <paramref name="input"/> into the byte at the same index of <paramref name="output"/>.</summary>
        public static void ConvertToNormalizedBytes(ExtentPtr<byte> output, ExtentPtr<float> input)
        {
            ExtentPtr.VerifyEqualLengths(output, input);
            for (int i = 0; i < output.Length; ++i)
            {
                output[i] = ConvertToNormalizedByte(input[i]);
            }
        }
    }
}
