/*
 * Swaps channels 0 and 2 of every 64-bit pixel, each holding four 16-bit channels, while channels
 * 1 and 3 stay in place, and writes the result to a separate output. The three public overloads
 * pass region, extent or span arguments to the shared Operator.Invoke with Impl as the worker.
 * Impl's Invoke takes raw pointers and a pixel count and walks them through ever narrower vector
 * loops, from 512 down to 128 bits, then a scalar loop. Each loop resumes from the pointers and
 * remaining length that the loop before it left.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class Xyzw64ToZyxw64
    {
        /// <summary>
        /// Each overload only differs in how the buffers are described; all route to the same Impl.
        /// </summary>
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

        /// <summary>
        /// Length counts ulong pixels, not bytes or channels.
        /// </summary>
        private readonly struct Impl : IUnaryOperator<Impl, ulong, ulong>
        {
            public static unsafe void Invoke(ulong* pOutput, ulong* pInput, int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    // Trace with length 11 on 512-bit hardware: one step takes 8 pixels and leaves
                    // 3. The 256-bit loop is skipped because 3 is less than 4, one 128-bit step
                    // leaves 1, and the scalar loop finishes it.
                    for (; length >= Vector512<ulong>.Count; length -= Vector512<ulong>.Count)
                    {
                        // Loaded as 16-bit lanes so the shuffle moves whole channels and never
                        // splits a channel's two bytes.
                        Vector512<ushort> vector = Vector512.Load<ushort>((ushort*)pInput);
                        // Every group of four indices (2,1,0,3) swaps channels 0 and 2 within one
                        // pixel and keeps 1 and 3; the base goes up by 4 for each pixel in the
                        // vector.
                        vector = Vector512.Shuffle(
                            vector,
                            Vector512.Create(
                                2, 1, 0, 3,
                                6, 5, 4, 7,
                                10, 9, 8, 11,
                                14, 13, 12, 15,
                                18, 17, 16, 19,
                                22, 21, 20, 23,
                                26, 25, 24, 27,
                                30, 29, 28, (ushort)31));
                        Vector512.Store(vector, (ushort*)pOutput);

                        // Pointers are ulong-typed, so adding the ulong count advances exactly the
                        // bytes one vector covered.
                        pOutput += Vector512<ulong>.Count;
                        pInput += Vector512<ulong>.Count;
                    }
                }

                // When the 512-bit loop ran, fewer than 8 pixels remain, so this loop runs at most
                // once.
                if (Vector256.IsHardwareAccelerated)
                {
                    for (; length >= Vector256<ulong>.Count; length -= Vector256<ulong>.Count)
                    {
                        Vector256<ushort> vector = Vector256.Load<ushort>((ushort*)pInput);
                        // Same per-pixel pattern as the wider loop, repeated for four pixels.
                        vector = Vector256.Shuffle(
                            vector,
                            Vector256.Create(
                                2, 1, 0, 3,
                                6, 5, 4, 7,
                                10, 9, 8, 11,
                                14, 13, 12, (ushort)15));
                        Vector256.Store(vector, (ushort*)pOutput);

                        pOutput += Vector256<ulong>.Count;
                        pInput += Vector256<ulong>.Count;
                    }
                }

                // The 128-bit path always runs and takes two pixels per step; at most one pixel is
                // left for the scalar loop.
                for (; length >= Vector128<ulong>.Count; length -= Vector128<ulong>.Count)
                {
                    Vector128<ushort> vector = Vector128.Load<ushort>((ushort*)pInput);
                    vector = Vector128.Shuffle(
                        vector,
                        Vector128.Create(
                            2, 1, 0, 3,
                            6, 5, 4, (ushort)7));
                    Vector128.Store(vector, (ushort*)pOutput);

                    pOutput += Vector128<ulong>.Count;
                    pInput += Vector128<ulong>.Count;
                }

                // Handles the leftover pixel, and also the whole row when it holds a single pixel;
                // a length of zero skips it.
                for (; length > 0; --length)
                {
                    // Only lanes 0 to 3 hold the pixel; lanes 4 to 7 are undefined, but only the
                    // low 64 bits are read back.
                    Vector128<ushort> temp = Vector128.AsUInt16(Vector128.CreateScalarUnsafe(*pInput));
                    temp = Vector128.Shuffle(
                        temp,
                        Vector128.Create(
                            2, 1, 0, 3,
                            6, 5, 4, (ushort)7));
                    // The shuffle indices for lanes 0 to 3 only read lanes 0 to 3, so the low 64
                    // bits depend solely on the loaded pixel.
                    ulong result = Vector128.ToScalar(Vector128.AsUInt64(temp));
                    *pOutput = result;

                    ++pOutput;
                    ++pInput;
                }
            }
        }
    }
}
