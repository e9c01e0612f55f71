/*
 * Zero-extends the four bytes behind a uint pointer into four 32-bit lanes, with the byte at the
 * lowest address going to lane 0. For example, bytes 10, 20, 30 and 40 give [10, 20, 30, 40].
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet
{
    internal static class VectorUtil
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector128<uint> ConvertToVector128UInt32(uint* vector32)
        {
            if (Sse41.IsSupported)
            {
                Vector128<int> vector128Int32 = Sse41.ConvertToVector128Int32((byte*)vector32);
                return vector128Int32.AsUInt32();
            }
            else
            {
                // Only the lowest four bytes of this vector are set. Because each WidenLower keeps
                // only the lower half, widening twice discards everything else.
                Vector128<uint> scalar128 = Vector128.CreateScalarUnsafe(*vector32);
                Vector128<byte> lower128Bytes = scalar128.AsByte();
                Vector128<ushort> lower128UInt16 = Vector128.WidenLower(lower128Bytes);
                return Vector128.WidenLower(lower128UInt16);
            }
        }
    }
}
