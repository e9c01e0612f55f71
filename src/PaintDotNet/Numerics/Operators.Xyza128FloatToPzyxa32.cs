/*
 * Packs four-float pixels into 32-bit values using Xyzw128FloatToXyzw32.Impl under its
 * PremultiplyAndSwizzle policy, which pairs AlphaOperation.Premultiply with the XYZW-to-ZYXW
 * swizzle. The region, extent and span overloads differ only in how the buffers are described, and
 * each forwards to Operator.Invoke with the same policy, so their results match.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class Xyza128FloatToPzyxa32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<uint> output,
            RegionPtr<Vector128<float>> input)
        {
            // Each Vector128<float> of input becomes one uint of output.
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.PremultiplyAndSwizzle>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<uint> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.PremultiplyAndSwizzle>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<uint> output,
            ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<Xyzw128FloatToXyzw32.Impl<Xyzw128FloatToXyzw32.Policies.PremultiplyAndSwizzle>, Vector128<float>, uint>(output, input);
        }
    }
}
