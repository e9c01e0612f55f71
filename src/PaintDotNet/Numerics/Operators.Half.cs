/*
 * Routes half-to-float conversion for three buffer shapes (RegionPtr, ExtentPtr and span pairs) to
 * one shared operator object, so all three overloads run the same conversion code.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class HalfToFloat
    {
        /// <summary>
        /// Held as the interface type and set once at type initialization; all three overloads
        /// share this one instance.
        /// </summary>
        private static readonly IHalfToFloatOperator operatorImpl = HalfToFloatOperator.Instance;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<float> output, RegionPtr<Half> input)
            => operatorImpl.Invoke(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<float> output, ExtentPtr<Half> input)
            => operatorImpl.Invoke(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<float> output, ReadOnlySpan<Half> input)
            => operatorImpl.Invoke(output, input);
    }
}
