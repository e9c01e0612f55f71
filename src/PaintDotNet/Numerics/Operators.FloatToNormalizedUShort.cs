/*
 * Converts float buffers to normalized ushort values, one output element per input element, by
 * handing each call to Operator.Invoke with the class's Impl as the per-run operator.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static partial class FloatToNormalizedUInt16
    {
        /// <summary>
        /// The region, extent and span overloads differ only in how the buffers are passed; each
        /// forwards its output and input without other work.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<ushort> output,
            RegionPtr<float> input)
        {
            Operator.Invoke<
                Impl,
                float,
                ushort>(
                    output,
                    input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<ushort> output,
            ExtentPtr<float> input)
        {
            Operator.Invoke<
                Impl,
                float,
                ushort>(
                    output,
                    input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<ushort> output,
            ReadOnlySpan<float> input)
        {
            Operator.Invoke<
                Impl,
                float,
                ushort>(
                    output,
                    input);
        }
    }
}
