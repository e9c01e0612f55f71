/*
 * Combines a buffer of four-float vectors with a buffer holding one float per vector, over
 * regions, flat runs and spans, and writes four-float vectors. All three forms forward to
 * Operator.Invoke with the Impl operator.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct MultiplyAlphaChannel
    {
        public static void Invoke(
            RegionPtr<Vector128<float>> output, 
            RegionPtr<Vector128<float>> input1, 
            RegionPtr<float> input2)
        {
            // The type arguments list the input1, input2 and output element types, which is why
            // float sits between the two Vector128<float> entries.
            Operator.Invoke<Impl, Vector128<float>, float, Vector128<float>>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector128<float>> output, 
            ExtentPtr<Vector128<float>> input1, 
            ExtentPtr<float> input2)
        {
            Operator.Invoke<Impl, Vector128<float>, float, Vector128<float>>(output, input1, input2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector128<float>> output,
            ReadOnlySpan<Vector128<float>> input1, 
            ReadOnlySpan<float> input2)
        {
            Operator.Invoke<Impl, Vector128<float>, float, Vector128<float>>(output, input1, input2);
        }
    }
}
