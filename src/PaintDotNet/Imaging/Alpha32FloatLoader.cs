/*
 * Loads ColorAlpha32Float pixels as floats by reading their memory directly, one, two, four, eight
 * or sixteen values per call, with no conversion.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Numerics;

namespace PaintDotNet.Imaging
{
    internal readonly struct Alpha32FloatLoader : IFloatLoader<ColorAlpha32Float>
    {
        /// <summary>
        /// True because each stored pixel is already the float that the loads return.
        /// </summary>
        public static bool IsIdentity => true;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe float Load1(ColorAlpha32Float* p) => *(float*)p;

        /// <summary>
        /// Reads eight bytes as one double into the lowest lane. CreateScalarUnsafe leaves the
        /// upper lanes undefined, so only lanes 0 and 1 hold the two floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector128<float> Load2Unsafe(ColorAlpha32Float* p) => Vector128.CreateScalarUnsafe(*(double*)p).AsSingle();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector128<float> Load4(ColorAlpha32Float* p) => Vector128.Load((float*)p);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector256<float> Load8(ColorAlpha32Float* p) => Vector256.Load((float*)p);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Vector512<float> Load16(ColorAlpha32Float* p) => Vector512.Load((float*)p);
    }
}
