/*
 * Packs four-float pixels into 32-bit values reordered from XYZW to ZYXW, by running
 * Xyzw128FloatToXyzw32.Impl under its Swizzle policy, which selects AlphaOperation.None. The
 * region, extent and span overloads all forward to Operator.Invoke the same way.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class Xyzw128FloatToZyxw32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<uint> output,
            RegionPtr<Vector128<float>> input)
        {
            // Only the policy differs from Xyzw128FloatToXyzw32's own overloads, which use
            // Policies.None.
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.Swizzle>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<uint> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.Swizzle>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<uint> output,
            ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.Swizzle>, Vector128<float>, uint>(output, input);
        }
    }
}
