/*
 * Declares the policy types that steer Impl, the conversion from four-float pixels to 32-bit
 * pixels, along with entry points that run it with no alpha change and no swizzle. Each policy is
 * a struct that answers two static questions: which AlphaOperation to apply and whether to reorder
 * XYZW as ZYXW. Operator.Invoke receives Impl closed over one policy, and Xyza128FloatToPzyxa32
 * and Xyzw128FloatToZyxw32 reuse Impl with other policies.
 */
using PaintDotNet.Intrinsics;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static partial class Xyzw128FloatToXyzw32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<uint> output,
            RegionPtr<Vector128<float>> input)
        {
            // Policies.None selects AlphaOperation.None with the swizzle off.
            Operator.Invoke<Impl<Policies.None>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<uint> output,
            ExtentPtr<Vector128<float>> input)
        {
            Operator.Invoke<Impl<Policies.None>, Vector128<float>, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<uint> output,
            ReadOnlySpan<Vector128<float>> input)
        {
            Operator.Invoke<Impl<Policies.None>, Vector128<float>, uint>(output, input);
        }

        /// <summary>
        /// The six structs cover every pairing of the three AlphaOperation values with the swizzle
        /// flag on or off.
        /// </summary>
        internal static class Policies
        {
            public readonly struct None : IPolicy<None>
            {
                /// <summary>
                /// These members are implemented explicitly, so their values are reached through an
                /// IPolicy-constrained type parameter, not as members of the struct itself.
                /// </summary>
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

            public readonly struct PremultiplyAndSwizzle : IPolicy<PremultiplyAndSwizzle>
            {
                static AlphaOperation IPolicy<PremultiplyAndSwizzle>.AlphaOperation => AlphaOperation.Premultiply;
                static bool IPolicy<PremultiplyAndSwizzle>.SwizzleXyzwToZyxw => true;
            }

            public readonly struct UnPremultiply : IPolicy<UnPremultiply>
            {
                static AlphaOperation IPolicy<UnPremultiply>.AlphaOperation => AlphaOperation.UnPremultiply;
                static bool IPolicy<UnPremultiply>.SwizzleXyzwToZyxw => false;
            }

            public readonly struct UnPremultiplyAndSwizzle : IPolicy<UnPremultiplyAndSwizzle>
            {
                static AlphaOperation IPolicy<UnPremultiplyAndSwizzle>.AlphaOperation => AlphaOperation.UnPremultiply;
                static bool IPolicy<UnPremultiplyAndSwizzle>.SwizzleXyzwToZyxw => true;
            }
        }

        internal enum AlphaOperation
        {
            None = 0,
            Premultiply = 1,
            UnPremultiply = 2,
        }

        /// <summary>
        /// Static abstract members let generic code read policy values from the type argument
        /// alone. Because the policies are structs, each instantiation is compiled separately, so
        /// branches on these constants can be resolved per policy.
        /// </summary>
        internal interface IPolicy<TSelf>
            where TSelf : IPolicy<TSelf>
        {
            static abstract AlphaOperation AlphaOperation { get; }
            static abstract bool SwizzleXyzwToZyxw { get; }
        }
    }
}
