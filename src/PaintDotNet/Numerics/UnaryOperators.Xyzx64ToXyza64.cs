/*
 * Copies 64-bit pixels from input to output while setting the top 16 bits of each to all ones and
 * leaving the lower 48 bits as they were. The overloads route to Operator.Invoke with Impl. Impl
 * ORs a constant mask over the widest available vectors first, then narrower ones, and handles the
 * remainder one value at a time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class Xyzx64ToXyza64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<ulong> output, RegionPtr<ulong> input)
        {
            Operator.Invoke<Impl, ulong, ulong>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<ulong> output, ExtentPtr<ulong> input)
        {
            Operator.Invoke<Impl, ulong, ulong>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<ulong> output, ReadOnlySpan<ulong> input)
        {
            Operator.Invoke<Impl, ulong, ulong>(output, input);
        }

        private readonly struct Impl : IUnaryOperator<Impl, ulong, ulong>
        {
            public static unsafe void Invoke(ulong* pOutput, ulong* pInput, int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    // For example, 0x0000_1111_2222_3333 becomes 0xFFFF_1111_2222_3333. A top
                    // field that already had some bits set also ends as 0xFFFF, since OR never
                    // clears bits.
                    Vector512<ulong> alpha = Vector512.Create(0xffff_0000_0000_0000ul);
                    for (; length >= Vector512<ulong>.Count; length -= Vector512<ulong>.Count)
                    {
                        Vector512<ulong> vector = Vector512.Load(pInput);
                        vector |= alpha;

                        Vector512.Store(vector, pOutput);

                        pInput += Vector512<ulong>.Count;
                        pOutput += Vector512<ulong>.Count;
                    }
                }

                // Counts are in ulongs: 8 per 512-bit, 4 per 256-bit and 2 per 128-bit vector.
                // With 11 values and 512-bit support, one step takes 8 and this loop skips the 3
                // that are left. The 128-bit loop then takes 2 and the scalar loop takes 1.
                if (Vector256.IsHardwareAccelerated)
                {
                    Vector256<ulong> alpha = Vector256.Create(0xffff_0000_0000_0000ul);
                    for (; length >= Vector256<ulong>.Count; length -= Vector256<ulong>.Count)
                    {
                        Vector256<ulong> vector = Vector256.Load(pInput);
                        vector |= alpha;

                        Vector256.Store(vector, pOutput);

                        pInput += Vector256<ulong>.Count;
                        pOutput += Vector256<ulong>.Count;
                    }
                }

                // This loop runs without an acceleration check, so on hardware without wider
                // vectors it does all the paired work.
                Vector128<ulong> alpha128 = Vector128.Create(0xffff_0000_0000_0000ul);
                for (; length >= Vector128<ulong>.Count; length -= Vector128<ulong>.Count)
                {
                    Vector128<ulong> vector = Vector128.Load(pInput);
                    vector |= alpha128;

                    Vector128.Store(vector, pOutput);

                    pInput += Vector128<ulong>.Count;
                    pOutput += Vector128<ulong>.Count;
                }

                for (; length > 0; --length)
                {
                    *pOutput = *pInput | 0xffff_0000_0000_0000ul;

                    ++pOutput;
                    ++pInput;
                }
            }
        }
    }
}
