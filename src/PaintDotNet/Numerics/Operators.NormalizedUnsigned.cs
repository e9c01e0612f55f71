/*
 * Converts floats to normalized 16-bit unsigned values through pointer loops at 512-, 256- and
 * 128-bit widths, followed by a scalar tail. Each vector pass loads two float vectors and converts
 * each into 32-bit lanes with VectorUtil.ConvertFloatToNormalizedUInt16InInt32. It then narrows
 * both into one ushort vector with as many lanes as the two inputs combined. Leftover elements go
 * one at a time through FloatUtil.ConvertToNormalizedUInt16.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.Arm;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics;

internal static unsafe partial class Operators
{
    public static partial class FloatToNormalizedUInt16
    {
        private readonly struct Impl : IUnaryOperator<FloatToNormalizedUInt16.Impl, float, ushort>
        {
            /// <summary>
            /// Example with 512-bit acceleration and length 40: one 32-float pass writes 32 ushorts
            /// and leaves 8, the 256-bit stage needs 16 and is skipped, one 128-bit pass takes the
            /// 8, and the scalar loop runs zero times.
            /// </summary>
            public static void Invoke(ushort* pOutput, float* pInput, int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    while (length >= 2 * Vector512<float>.Count)
                    {
                        var xFloat1 = Vector512.Load(pInput);
                        var xFloat2 = Vector512.Load(pInput + Vector512<float>.Count);
                        var xInt321 = VectorUtil.ConvertFloatToNormalizedUInt16InInt32(xFloat1);
                        var xInt322 = VectorUtil.ConvertFloatToNormalizedUInt16InInt32(xFloat2);
                        // The lanes are reinterpreted as unsigned so that Narrow returns ushort
                        // lanes; narrowing the int vectors would yield short lanes instead.
                        var xUInt321 = Vector512.AsUInt32(xInt321);
                        var xUInt322 = Vector512.AsUInt32(xInt322);
                        // Narrow keeps only the low 16 bits of each 32-bit lane, so the stored
                        // values equal the converted ones only while those lie in 0 to 65535. The
                        // first vector fills the lower half of the result.
                        var xUInt16 = Vector512.Narrow(xUInt321, xUInt322);
                        Vector512.Store(xUInt16, pOutput);
                        // The output pointer moves by one ushort vector, which has twice the lanes
                        // of a float vector, so it keeps pace with the input's two-vector step.
                        pOutput += Vector512<ushort>.Count;
                        pInput += 2 * Vector512<float>.Count;
                        length -= 2 * Vector512<float>.Count;
                    }
                }

                if (Vector256.IsHardwareAccelerated)
                {
                    while (length >= 2 * Vector256<float>.Count)
                    {
                        var xFloat1 = Vector256.Load(pInput);
                        var xFloat2 = Vector256.Load(pInput + Vector256<float>.Count);
                        var xInt321 = VectorUtil.ConvertFloatToNormalizedUInt16InInt32(xFloat1);
                        var xInt322 = VectorUtil.ConvertFloatToNormalizedUInt16InInt32(xFloat2);
                        var xUInt321 = Vector256.AsUInt32(xInt321);
                        var xUInt322 = Vector256.AsUInt32(xInt322);
                        var xUInt16 = Vector256.Narrow(xUInt321, xUInt322);
                        Vector256.Store(xUInt16, pOutput);
                        pOutput += Vector256<ushort>.Count;
                        pInput += 2 * Vector256<float>.Count;
                        length -= 2 * Vector256<float>.Count;
                    }
                }

                while (length >= 2 * Vector128<float>.Count)
                {
                    var xFloaty1 = Vector128.Load(pInput);
                    var xFloaty2 = Vector128.Load(pInput + Vector128<float>.Count);
                    var xInty1 = VectorUtil.ConvertFloatToNormalizedUInt16InInt32(xFloaty1);
                    var xInty2 = VectorUtil.ConvertFloatToNormalizedUInt16InInt32(xFloaty2);
                    var xUInty1 = Vector128.AsUInt32(xInty1);
                    var xUInty2 = Vector128.AsUInt32(xInty2);
                    var xUInt16y = Vector128.Narrow(xUInty1, xUInty2);
                    Vector128.Store(xUInt16y, pOutput);
                    pOutput += Vector128<ushort>.Count;
                    pInput += 2 * Vector128<float>.Count;
                    length -= 2 * Vector128<float>.Count;
                }
                
                while (length-- > 0)
                {
                    *pOutput++ = FloatUtil.ConvertToNormalizedUInt16(*pInput++);
                }
            }
        }
    }
}
