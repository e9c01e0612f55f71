/*
 * Runs one pixel operation on four-float pixels: Xyzw128ToZyxw128.ImplFloat under the
 * PremultiplyAndSwizzle policy, which selects AlphaOperation.Premultiply and turns the
 * XYZW-to-ZYXW swizzle on. Every overload passes that same instantiation to Operator.Invoke, so
 * span batches and single Vector128, Vector256 and Vector512 values get the same per-pixel result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct Xyza128FloatToPzyxa128Float
        : IUnaryOperatorVector4Statics<float>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input)
        {
            // Output and input hold one Vector128 per pixel, and both spans go to Operator.Invoke
            // as they are.
            Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.PremultiplyAndSwizzle>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input)
        {
            return Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.PremultiplyAndSwizzle>>(input);
        }

        /// <summary>
        /// A Vector256 carries eight floats, which is two four-lane pixels, and one call handles
        /// both.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> inputX2)
        {
            return Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.PremultiplyAndSwizzle>>(inputX2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> inputX4)
        {
            return Operator.Invoke<Xyzw128ToZyxw128.ImplFloat<Xyzw128ToZyxw128.Policies.PremultiplyAndSwizzle>>(inputX4);
        }
    }
}
