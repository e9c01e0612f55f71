/*
 * Converts 32-bit integers to doubles for three buffer shapes by passing the private Impl struct
 * as the type argument of Operator.Invoke. Impl's pointer loop works in stages of shrinking width:
 * 16 elements per pass with AVX-512, 8 with AVX, 4 with portable 128-bit vectors, then single
 * elements. Each stage consumes only whole blocks and hands the advanced pointers and reduced
 * length to the next.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics;

internal static unsafe partial class Operators
{
    public static class Int32ToDouble
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<double> output, RegionPtr<int> input)
            => Operator.Invoke<Impl, int, double>(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<double> output, ExtentPtr<int> input)
            => Operator.Invoke<Impl, int, double>(output, input);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<double> output, ReadOnlySpan<int> input)
            => Operator.Invoke<Impl, int, double>(output, input);

        private readonly struct Impl : IUnaryOperator<Impl, int, double>
        {
            /// <summary>
            /// Writes length doubles at pOutput from length ints at pInput. Every int32 fits
            /// exactly in a double's 53-bit mantissa, so no stage rounds. Example with AVX-512 and
            /// length 21: one 16-element pass leaves 5, the AVX stage needs 8 and is skipped, one
            /// 4-element pass leaves 1, and the scalar loop converts the last.
            /// </summary>
            public static void Invoke(double* pOutput, int* pInput, int length)
            {
                if (Avx512F.IsSupported)
                {
                    while (length >= 2 * Vector256<int>.Count)
                    {
                        var zInt1 = Avx.LoadVector256(pInput);
                        var zInt2 = Avx.LoadVector256(pInput + Vector256<int>.Count);
                        // Each conversion widens eight ints from a 256-bit load into eight doubles
                        // that fill a 512-bit register, which is why the loads are half-width.
                        var zDouble1 = Avx512F.ConvertToVector512Double(zInt1);
                        var zDouble2 = Avx512F.ConvertToVector512Double(zInt2);
                        Avx512F.Store(pOutput, zDouble1);
                        Avx512F.Store(pOutput + Vector512<double>.Count, zDouble2);
                        pInput += 2 * Vector256<int>.Count;
                        pOutput += 2 * Vector512<double>.Count;
                        length -= 2 * Vector256<int>.Count;
                    }
                }

                if (Avx.IsSupported)
                {
                    while (length >= 2 * Vector128<int>.Count)
                    {
                        var xInt1 = Sse2.LoadVector128(pInput);
                        var xInt2 = Sse2.LoadVector128(pInput + Vector128<int>.Count);
                        var xDouble1 = Avx.ConvertToVector256Double(xInt1);
                        var xDouble2 = Avx.ConvertToVector256Double(xInt2);
                        Avx.Store(pOutput, xDouble1);
                        Avx.Store(pOutput + Vector256<double>.Count, xDouble2);
                        pInput += 2 * Vector128<int>.Count;
                        pOutput += 2 * Vector256<double>.Count;
                        length -= 2 * Vector128<int>.Count;
                    }
                }

                while (length >= 2 * Vector128<double>.Count)
                {
                    var yInt1 = Vector128.Load(pInput);
                    // Widen splits the four ints into two pairs of longs, because the portable
                    // Vector128.ConvertToDouble only accepts 64-bit integer lanes.
                    var (yLongLo, yLongHi) = Vector128.Widen(yInt1);
                    var yDoubleLo = Vector128.ConvertToDouble(yLongLo);
                    var yDoubleHi = Vector128.ConvertToDouble(yLongHi);
                    Vector128.Store(yDoubleLo, pOutput);
                    Vector128.Store(yDoubleHi, pOutput + Vector128<double>.Count);
                    // Input advances by four ints, one vector rather than two, because this stage
                    // loads a single int vector per pass.
                    pInput += Vector128<int>.Count;
                    pOutput += 2 * Vector128<double>.Count;
                    length -= 2 * Vector128<double>.Count;
                }

                while (length-- > 0)
                {
                    *pOutput++ = *pInput++;
                }
            }
        }
    }
}
