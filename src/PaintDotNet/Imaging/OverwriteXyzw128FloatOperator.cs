/*
 * Combines each four-float element of input1 and input2 with one float per element from input3 and
 * stores the result in output. The public overloads take regions, extents or spans and pass them,
 * with Impl as the operator type, to the generic Invoke from Operator. Impl holds the
 * pointer-level loop. That loop runs the widest accelerated step first, then narrower steps on
 * whatever remains.
 */
using PaintDotNet.Numerics;
using System;
using System.Linq;
using System.Runtime.Intrinsics;
using System.Runtime.CompilerServices;

using static PaintDotNet.Numerics.Operator;

#pragma warning disable CA1708 // Identifiers should differ by more than case
namespace PaintDotNet.Imaging
{
    internal static partial class OverwriteXyzw128FloatOperator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<Vector128<float>> output, RegionPtr<Vector128<float>> input1, RegionPtr<Vector128<float>> input2, RegionPtr<float> input3)
            => Invoke<Impl, Vector128<float>, Vector128<float>, float, Vector128<float>>(output, input1, input2, input3);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(PaintDotNet.ExtentPtr<Vector128<float>> output, PaintDotNet.ExtentPtr<Vector128<float>> input1, PaintDotNet.ExtentPtr<Vector128<float>> input2, PaintDotNet.ExtentPtr<float> input3)
            => Invoke<Impl, Vector128<float>, Vector128<float>, float, Vector128<float>>(output, input1, input2, input3);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<Vector128<float>> output, ReadOnlySpan<Vector128<float>> input1, ReadOnlySpan<Vector128<float>> input2, ReadOnlySpan<float> input3)
            => Invoke<Impl, Vector128<float>, Vector128<float>, float, Vector128<float>>(output, input1, input2, input3);

        private readonly struct Impl : ITrinaryOperator<Impl, Vector128<float>, Vector128<float>, float, Vector128<float>>
        {
            /// <summary>
            /// length counts elements, not floats, and pInput3 holds one float per element, so all
            /// four pointers advance by the same count. Example: length 7 with both wide widths
            /// accelerated takes one 4-element step, then one 2-element step, then one single step.
            /// </summary>
            public static unsafe void Invoke(Vector128<float>* pOutput, Vector128<float>* pInput1, Vector128<float>* pInput2, float* pInput3, int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    while (length >= 4)
                    {
                        var src = Vector512.Load((float*)pInput1);
                        var alpha = Vector512.Load((float*)pInput2);
                        var fill = Vector512.Create(*((Vector128<float>*)pInput3));

                        // Indices 0, 5, 10 and 15 are offset i within 128-bit lane i, and each is
                        // repeated four times, so all four floats of element i are filled from
                        // that position of fill.
                        var broadcastAlpha = Vector512.Shuffle(fill, Vector512.Create(0, 0, 0, 0, 5, 5, 5, 5, 10, 10, 10, 10, 15, 15, 15, 15));
                        var dst = ApplyVector4<Vector4Ops512, Vector512<float>, Vector512<int>>(src, alpha, broadcastAlpha);
                        Vector512.Store(dst, (float*)pOutput);

                        pOutput += 4;
                        pInput1 += 4;
                        pInput2 += 4;
                        pInput3 += 4;
                        length -= 4;
                    }
                }

                // After the 512-bit loop at most 3 elements remain, so this takes one step of two
                // when 2 or 3 are left. When 512-bit vectors are not accelerated, it covers the
                // whole run.
                if (Vector256.IsHardwareAccelerated)
                {
                    while (length >= 2)
                    {
                        var src = Vector256.Load((float*)pInput1);
                        var alpha = Vector256.Load((float*)pInput2);

                        // The ulong holds the two scalars a and b, and broadcasting it gives a, b,
                        // a, b, a, b, a, b. Indices 0 and 5 turn that into a, a, a, a, b, b, b, b.
                        var broadcastAlpha = Vector256.Shuffle(Vector256.AsSingle(Vector256.Create(*(ulong*)pInput3)), Vector256.Create(0, 0, 0, 0, 5, 5, 5, 5));
                        var dst = ApplyVector4<Vector4Ops256, Vector256<float>, Vector256<int>>(src, alpha, broadcastAlpha);
                        Vector256.Store(dst, (float*)pOutput);

                        pOutput += 2;
                        pInput1 += 2;
                        pInput2 += 2;
                        pInput3 += 2;
                        length -= 2;
                    }
                }

                // Takes the last element, or the whole run when no wide width is accelerated; a
                // length of zero skips it.
                while (length > 0)
                {
                    var src = Vector128.Load((float*)pInput1);
                    var alpha = Vector128.Load((float*)pInput2);
                    var fill = Vector128.Create(*pInput3);
                    var dst = ApplyVector4<Vector4Ops128, Vector128<float>, Vector128<int>>(src, alpha, fill);
                    Vector128.Store(dst, (float*)pOutput);

                    ++pOutput;
                    ++pInput1;
                    ++pInput2;
                    ++pInput3;
                    --length;
                }
            }
        }
    }
}
#pragma warning restore CA1708 // Identifiers should differ by more than case
