/*
 * Drops the fourth 16-bit channel of each 64-bit pixel and packs the result into a caller-chosen
 * 6-byte type. The overloads forward to Operator.Invoke with Impl, which checks the type's size
 * once in its static constructor. Impl shuffles two pixels per 128-bit load while enough output
 * remains, then copies the rest one pixel at a time.
 */
using PaintDotNet.Intrinsics;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal partial class Operators
{
    public static class Xyza64ToXyz48
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz48>(
            RegionPtr<TPixelXyz48> output,
            RegionPtr<ulong> input)
            where TPixelXyz48 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz48>, ulong, TPixelXyz48>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz48>(
            ExtentPtr<TPixelXyz48> output,
            ExtentPtr<ulong> input)
            where TPixelXyz48 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz48>, ulong, TPixelXyz48>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz48>(
            Span<TPixelXyz48> output,
            ReadOnlySpan<ulong> input)
            where TPixelXyz48 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz48>, ulong, TPixelXyz48>(output, input);
        }

        private readonly struct Impl<TPixelXyz48>
            : IUnaryOperator<Impl<TPixelXyz48>, ulong, TPixelXyz48>
            where TPixelXyz48 : unmanaged
        {
            static unsafe Impl()
            {
                // The vector store and the tail both assume six bytes per output pixel, so any
                // other size would misplace every pixel.
                if (sizeof(TPixelXyz48) != 6)
                {
                    throw new InternalErrorException($"The size of {typeof(TPixelXyz48).FullName} must be 6");
                }
            }

            public static unsafe void Invoke(
                TPixelXyz48* pOutput,
                ulong* pInput,
                int length)
            {
                byte* pOutputBytes = (byte*)pOutput;

                // The mask keeps byte pairs 0-5 and 8-13, which are the first three channels of
                // each pixel; the 255 indices are out of range, so Shuffle zeroes bytes 12 to 15.
                Vector128<byte> mask = Vector128.Create(
                    0, 1, 2, 3, // Low 64-bits: R (bytes 0,1), G (bytes 2,3)
                    4, 5,                  // Low 64-bits: B (bytes 4,5)
                    8, 9, 10, 11, // High 64-bits: R (bytes 8,9), G (bytes 10,11)
                    12, 13,                // High 64-bits: B (bytes 12,13)
                    255, 255, 255, 255);              // Zero out remaining bytes (A and padding)
   
                // Each store writes 16 bytes for 12 bytes of pixels. Requiring three pixels leaves
                // at least one more (6 bytes) to absorb the 4 zero bytes, and the next step
                // overwrites them. For example, length 5 runs this loop twice, and the tail writes
                // the last pixel.
                while (length >= 3)
                {
                    Vector128<byte> xyza128 = Vector128.Load((byte*)pInput);

                    Vector128<byte> xyz048 = Vector128.Shuffle(xyza128, mask);

                    Vector128.Store(xyz048, pOutputBytes);
                    
                    pOutputBytes += 12;
                    pInput += 2;

                    length -= 2;
                }

                // pShortsOut resumes exactly where the vector loop stopped and writes whole 16-bit
                // channels.
                ushort* pShortsOut = (ushort*)pOutputBytes;
                while (length > 0)
                {
                    // Shifts of 0, 16 and 32 take the three low channels. For example,
                    // 0xFFFF000300020001 writes 1, 2 and 3 and drops the top channel.
                    ulong xyz64 = *pInput;
                    pShortsOut[0] = (ushort)xyz64; // R
                    pShortsOut[1] = (ushort)(xyz64 >> 16); // G
                    pShortsOut[2] = (ushort)(xyz64 >> 32); // B
                    pShortsOut += 3;
                    ++pInput;
                    --length;
                }
            }
        }
    }
}
