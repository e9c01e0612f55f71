/*
 * Forces the top byte of each 32-bit pixel to 0xFF while copying it from input to output, leaving
 * the lower three bytes unchanged. The public overloads route to Operator.Invoke with Impl as the
 * kernel. Impl ORs a constant mask over 512-bit, 256-bit, then 128-bit vectors and finishes the
 * remainder one pixel at a time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class Xyzx32ToXyza32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<uint> output, RegionPtr<uint> input)
        {
            Operator.Invoke<Impl, uint, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<uint> output, ExtentPtr<uint> input)
        {
            Operator.Invoke<Impl, uint, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<uint> output, ReadOnlySpan<uint> input)
        {
            Operator.Invoke<Impl, uint, uint>(output, input);
        }

        private readonly struct Impl : IUnaryOperator<Impl, uint, uint>
        {
            public static unsafe void Invoke(uint* pOutput, uint* pInput, int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    // OR sets bits without clearing any, so the top byte ends as 0xFF whatever it
                    // held: 0x00336699 and 0x7F336699 both become 0xFF336699. The mask is built
                    // once, before the loop.
                    Vector512<uint> alpha = Vector512.Create(0xff00_0000u);
                    for (; length >= Vector512<uint>.Count; length -= Vector512<uint>.Count)
                    {
                        Vector512<uint> vector = Vector512.Load(pInput);
                        vector |= alpha;

                        Vector512.Store(vector, pOutput);

                        pInput += Vector512<uint>.Count;
                        pOutput += Vector512<uint>.Count;
                    }
                }

                if (Vector256.IsHardwareAccelerated)
                {
                    Vector256<uint> alpha = Vector256.Create(0xff00_0000u);
                    for (; length >= Vector256<uint>.Count; length -= Vector256<uint>.Count)
                    {
                        Vector256<uint> vector = Vector256.Load(pInput);
                        vector |= alpha;

                        Vector256.Store(vector, pOutput);

                        pInput += Vector256<uint>.Count;
                        pOutput += Vector256<uint>.Count;
                    }
                }

                // This loop has no acceleration check, so it and the scalar loop below run on
                // every path. For example, with 512-bit support and 21 pixels, one 16-pixel step
                // leaves 5, this loop takes 4 and the scalar loop takes 1.
                Vector128<uint> alpha128 = Vector128.Create(0xff00_0000u);
                for (; length >= Vector128<uint>.Count; length -= Vector128<uint>.Count)
                {
                    Vector128<uint> vector = Vector128.Load(pInput);
                    vector |= alpha128;

                    Vector128.Store(vector, pOutput);

                    pInput += Vector128<uint>.Count;
                    pOutput += Vector128<uint>.Count;
                }

                for (; length > 0; --length)
                {
                    *pOutput = *pInput | 0xff00_0000u;

                    ++pOutput;
                    ++pInput;
                }
            }
        }
    }
}
