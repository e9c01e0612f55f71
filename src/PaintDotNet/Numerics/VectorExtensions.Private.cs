/*
 * Narrows four doubles into a 128-bit vector of four floats, using the AVX conversion when
 * supported and portable narrowing otherwise.
 */
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics;

internal static class VectorExtensions
{
    public static Vector128<float> ToVector128Single(this Vector256<double> valueF64x4)
    {
        if (Avx2.IsSupported)
        {
            return Avx.ConvertToVector128Single(valueF64x4);
        }
        else
        {
            // The zero vector fills the upper four lanes, and GetLower then drops them.
            Vector256<float> p = Vector256.Narrow(valueF64x4, Vector256<double>.Zero);
            return p.GetLower();
        }
    }
}
