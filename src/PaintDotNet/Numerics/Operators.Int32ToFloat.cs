/*
 * Converts 32-bit integers to single-precision floats for three buffer shapes by passing the
 * private Impl struct to Operator.Invoke. Impl runs a cascade of loops of falling width, each
 * consuming two vectors per pass: 32 elements with 512-bit vectors, 16 with 256-bit, 8 with
 * 128-bit, then one at a time for the rest.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static unsafe partial class Operators
{
    public static class Int32ToFloat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<float> output, RegionPtr<int> input)
            => Operator.Invoke<Impl, int, float>(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<float> output, ExtentPtr<int> input)
            => Operator.Invoke<Impl, int, float>(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<float> output, ReadOnlySpan<int> input)
            => Operator.Invoke<Impl, int, float>(output, input);

        private readonly struct Impl : IUnaryOperator<Impl, int, float>
        {
            /// <summary>
            /// Unlike the double conversion, this can round, because a float keeps only 24
            /// significant bits: 16777217 comes out as 16777216. Example with 512-bit acceleration
            /// and length 37: one 32-element pass leaves 5, which is too few for the 16- and
            /// 8-element stages, so the scalar loop converts all five.
            /// </summary>
            public static void Invoke(float* pOutput, int* pInput, int length)
            {
                // Acceleration is tested through the portable Vector512 API rather than a named
                // x86 instruction set.
                if (Vector512.IsHardwareAccelerated)
                {
                    while (length >= 2 * Vector512<int>.Count)
                    {
                        var xInt1 = Vector512.Load(pInput);
                        var xInt2 = Vector512.Load(pInput + Vector512<int>.Count);
                        var xFloat1 = Vector512.ConvertToSingle(xInt1);
                        var xFloat2 = Vector512.ConvertToSingle(xInt2);
                        Vector512.Store(xFloat1, pOutput);
                        // Offsetting a float pointer by Vector512<int>.Count is correct because
                        // int and float lanes are both 4 bytes, giving 16 in each case.
                        Vector512.Store(xFloat2, pOutput + Vector512<int>.Count);
                        pInput += 2 * Vector512<int>.Count;
                        pOutput += 2 * Vector512<float>.Count;
                        length -= 2 * Vector512<int>.Count;
                    }
                }

                if (Vector256.IsHardwareAccelerated)
                {
                    while (length >= 2 * Vector256<int>.Count)
                    {
                        var xInt1 = Vector256.Load(pInput);
                        var xInt2 = Vector256.Load(pInput + Vector256<int>.Count);
                        var xFloat1 = Vector256.ConvertToSingle(xInt1);
                        var xFloat2 = Vector256.ConvertToSingle(xInt2);
                        Vector256.Store(xFloat1, pOutput);
                        Vector256.Store(xFloat2, pOutput + Vector256<int>.Count);
                        pInput += 2 * Vector256<int>.Count;
                        pOutput += 2 * Vector256<float>.Count;
                        length -= 2 * Vector256<int>.Count;
                    }
                }

                // This stage has no acceleration check; the portable Vector128 calls still run
                // where 128-bit acceleration is absent, through the library's software fallback.
                while (length >= 2 * Vector128<float>.Count)
                {
                    var yInt1 = Vector128.Load(pInput);
                    var yInt2 = Vector128.Load(pInput + Vector128<int>.Count);
                    var yFloat1 = Vector128.ConvertToSingle(yInt1);
                    var yFloat2 = Vector128.ConvertToSingle(yInt2);
                    Vector128.Store(yFloat1, pOutput);
                    Vector128.Store(yFloat2, pOutput + Vector128<int>.Count);
                    pInput += 2 * Vector128<int>.Count;
                    pOutput += 2 * Vector128<float>.Count;
                    length -= 2 * Vector128<float>.Count;
                }

                // Reached with fewer than 8 elements, because the unconditional 128-bit stage
                // consumes every full block of 8.
                while (length-- > 0)
                {
                    *pOutput++ = *pInput++;
                }
            }
        }
    }
}
