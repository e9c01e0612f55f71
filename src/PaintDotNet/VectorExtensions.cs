/*
 * Widens four floats to four 64-bit integers, and narrows four doubles to four floats. Each method
 * uses an x86 AVX instruction when AVX2 is reported and a portable Vector128/Vector256 sequence
 * otherwise.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet
{
    internal static class VectorExtensions
    {
        public static Vector256<long> ToVector256Int64(this Vector128<float> valueF32x4)
        {
            // Values pass through 32-bit integers first, so results stay within int32 range even
            // though the output lanes are 64-bit.
            Vector128<int> valueI32x4 = Vector128.ConvertToInt32(valueF32x4);

            if (Avx2.IsSupported)
            {
                return Avx2.ConvertToVector256Int64(valueI32x4);
            }
            else
            {
                (Vector128<long> vyx, Vector128<long> vwz) = Vector128.Widen(valueI32x4);
                return Vector256.Create(vyx, vwz);
            }
        }

        public static Vector128<float> ToVector128Single(this Vector256<double> valueF64x4)
        {
            if (Avx2.IsSupported)
            {
                // Lossy downward conversion from F64 to F32
                return Avx.ConvertToVector128Single(valueF64x4);
            }
            else
            {
                // Narrow puts the four converted inputs in lanes 0–3 and the zero padding in lanes
                // 4–7, so GetLower keeps exactly the converted values.
                Vector256<float> outerOfF32x8 = Vector256.Narrow(valueF64x4, Vector256<double>.Zero);
                return outerOfF32x8.GetLower();
            }
        }
    }
}
