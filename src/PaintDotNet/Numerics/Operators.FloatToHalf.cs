/*
 * Converts float buffers to Half through three overloads for region, extent and span arguments,
 * all of which forward to one shared IFloatToHalfOperator.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class FloatToHalf
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Half> output,
            RegionPtr<float> input)
        {
            operatorImpl.Invoke(
                output,
                input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Half> output,
            ExtentPtr<float> input)
        {
            operatorImpl.Invoke(
                output,
                input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Half> output,
            ReadOnlySpan<float> input)
        {
            operatorImpl.Invoke(
                output,
                input);
        }

        /// <summary>
        /// Read once from FloatToHalfOperator.Instance when the class is initialized and reused by
        /// every call, so the choice of converter is fixed after initialization.
        /// </summary>
        private static readonly IFloatToHalfOperator operatorImpl = FloatToHalfOperator.Instance;
    }
}
