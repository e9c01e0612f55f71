/*
 * Drops the fourth byte of each 32-bit pixel and packs the result into a caller-chosen 3-byte
 * type. The overloads forward to Operator.Invoke with Impl, whose static constructor checks the
 * pixel size once per type argument. Impl converts four pixels per 128-bit shuffle while enough
 * output remains, then finishes one pixel at a time.
 */
using PaintDotNet.Intrinsics;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal partial class Operators
{
    public static class Xyza32ToXyz24
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz24>(
            RegionPtr<TPixelXyz24> output,
            RegionPtr<uint> input)
            where TPixelXyz24 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz24>, uint, TPixelXyz24>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz24>(
            ExtentPtr<TPixelXyz24> output,
            ExtentPtr<uint> input)
            where TPixelXyz24 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz24>, uint, TPixelXyz24>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz24>(
            Span<TPixelXyz24> output,
            ReadOnlySpan<uint> input)
            where TPixelXyz24 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz24>, uint, TPixelXyz24>(output, input);
        }

        private readonly struct Impl<TPixelXyz24> : IUnaryOperator<Impl<TPixelXyz24>, uint, TPixelXyz24>
            where TPixelXyz24 : unmanaged
        {
            static unsafe Impl()
            {
                // Impl writes through raw byte offsets, so any other size would misplace every
                // pixel.
                if (sizeof(TPixelXyz24) != 3)
                {
                    throw new InternalErrorException($"The size of {typeof(TPixelXyz24).FullName} must be 3");
                }
            }

            public static unsafe void Invoke(
                TPixelXyz24* pOutput,
                uint* pInput,
                int length)
            {
                byte* pOutputBytes = (byte*)pOutput;

                // Each index of 255 lies outside 0 to 15, so Vector128.Shuffle puts zero in those
                // lanes.
                Vector128<byte> mask = Vector128.Create(
                    0, 1, 2,   // bytes 0 - 2
                    4, 5, 6,   // bytes 4 - 6
                    8, 9, 10,  // bytes 8 - 10
                    12, 13, 14, // bytes 12 - 14
                    255, 255, 255, 255); // bytes 12 - 15 will be 0

                // Each store writes 16 bytes, but only 12 of them are pixels. Requiring six pixels
                // leaves at least two (6 bytes) after this block, so the 4 extra zero bytes land
                // inside the output and are overwritten later. With five pixels, they would run
                // one byte past the end.
                while (length >= 6)
                {
                    Vector128<byte> xyza128 = Vector128.Load((byte*)pInput);

                    Vector128<byte> xyz048 = Vector128.Shuffle(xyza128, mask);

                    Vector128.Store(xyz048, pOutputBytes);

                    pOutputBytes += 12;
                    pInput += 4;

                    length -= 4;
                }

                while (length > 0)
                {
                    // On little-endian hardware, shifts of 0, 8 and 16 take the same three bytes
                    // the shuffle keeps. For example, 0x80402010 writes 0x10, 0x20 and 0x40.
                    uint bgra32 = *pInput;
                    pOutputBytes[0] = (byte)bgra32;
                    pOutputBytes[1] = (byte)(bgra32 >> 8);
                    pOutputBytes[2] = (byte)(bgra32 >> 16);
                    pOutputBytes += 3;
                    ++pInput;
                    --length;
                }
            }
        }
    }
}
