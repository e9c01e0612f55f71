/*
 * Reorders each four-lane pixel from XYZW to ZYXW for both 32-bit integer and float lanes, and
 * defines the policies that let the float implementation also premultiply or unpremultiply. The
 * integer overloads all run ImplInt32, and the float overloads all run ImplFloat with
 * Policies.Swizzle, which turns the swizzle on and selects AlphaOperation.None. Each lane type
 * offers region, extent and span batch forms plus single Vector128, Vector256 and Vector512 forms,
 * all routed through Operator.Invoke, so batch and single-value calls share one implementation.
 */
using PaintDotNet.Intrinsics;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct Xyzw128ToZyxw128
        : IUnaryOperatorVector4Statics<int>,
          IUnaryOperatorVector4Statics<float>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<int>> output, RegionPtr<Vector128<int>> input)
        {
            // ImplInt32 has no policy parameter, so the integer path offers no alpha choice.
            Operator.Invoke<ImplInt32>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<int>> output, ExtentPtr<Vector128<int>> input)
        {
            Operator.Invoke<ImplInt32>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<int>> output, ReadOnlySpan<Vector128<int>> input)
        {
            Operator.Invoke<ImplInt32>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<int> Invoke(Vector128<int> input)
        {
            return Operator.Invoke<ImplInt32>(input);
        }

        /// <summary>
        /// A Vector256 holds eight lanes, which is two pixels side by side, each reordered on its
        /// own; a Vector512 likewise holds four.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<int> Invoke(Vector256<int> inputX2)
        {
            return Operator.Invoke<ImplInt32>(inputX2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<int> Invoke(Vector512<int> inputX4)
        {
            return Operator.Invoke<ImplInt32>(inputX4);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> input)
        {
            // Policies.Swizzle pairs the swizzle flag with AlphaOperation.None.
            Operator.Invoke<ImplFloat<Policies.Swizzle>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<Vector128<float>> output, ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<ImplFloat<Policies.Swizzle>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<ImplFloat<Policies.Swizzle>>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<float> Invoke(Vector128<float> input)
        {
            // A single Vector128 is one pixel, so this form suits callers that already hold a
            // pixel in a register.
            return Operator.Invoke<ImplFloat<Policies.Swizzle>>(input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector256<float> Invoke(Vector256<float> inputX2)
        {
            return Operator.Invoke<ImplFloat<Policies.Swizzle>>(inputX2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector512<float> Invoke(Vector512<float> inputX4)
        {
            return Operator.Invoke<ImplFloat<Policies.Swizzle>>(inputX4);
        }

        internal static partial class Policies
        {
            /// <summary>
            /// These five structs mirror five of Xyzw128FloatToXyzw32.Policies but are separate
            /// types, so one cannot stand in for the other as a type argument.
            /// </summary>
            public readonly struct None : IPolicy<None>
            {
                static AlphaOperation IPolicy<None>.AlphaOperation => AlphaOperation.None;
                static bool IPolicy<None>.SwizzleXyzwToZyxw => false;
            }

            public readonly struct Swizzle : IPolicy<Swizzle>
            {
                static AlphaOperation IPolicy<Swizzle>.AlphaOperation => AlphaOperation.None;
                static bool IPolicy<Swizzle>.SwizzleXyzwToZyxw => true;
            }

            public readonly struct Premultiply : IPolicy<Premultiply>
            {
                static AlphaOperation IPolicy<Premultiply>.AlphaOperation => AlphaOperation.Premultiply;
                static bool IPolicy<Premultiply>.SwizzleXyzwToZyxw => false;
            }

            /// <summary>
            /// Xyza128FloatToPzyxa128 runs ImplFloat with this policy.
            /// </summary>
            public readonly struct PremultiplyAndSwizzle : IPolicy<PremultiplyAndSwizzle>
            {
                static AlphaOperation IPolicy<PremultiplyAndSwizzle>.AlphaOperation => AlphaOperation.Premultiply;
                static bool IPolicy<PremultiplyAndSwizzle>.SwizzleXyzwToZyxw => true;
            }

            /// <summary>
            /// This policy selects AlphaOperation.UnPremultiply with the swizzle off, so lane order
            /// is kept.
            /// </summary>
            public readonly struct UnPremultiply : IPolicy<UnPremultiply>
            {
                static AlphaOperation IPolicy<UnPremultiply>.AlphaOperation => AlphaOperation.UnPremultiply;
                static bool IPolicy<UnPremultiply>.SwizzleXyzwToZyxw => false;
            }
        }
    }
}
