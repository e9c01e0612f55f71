/*
 * Widens 6-byte pixels, three 16-bit values each, to 64-bit pixels whose top 16 bits are set to
 * 0xFFFF. The kernel checks at type setup that TPixelXyz48 is 6 bytes. It then shuffles two pixels
 * per 128-bit load while at least three remain, and finishes the rest one pixel at a time. The
 * public overloads pass RegionPtr, ExtentPtr or span buffers to Operator.Invoke with this kernel.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    /// <summary>
    /// 48-bit Xyz to 64-bit Xyza operator.
    /// </summary>
    public static class Xyz48ToXyza64
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz48>(RegionPtr<ulong> output, RegionPtr<TPixelXyz48> input)
            where TPixelXyz48 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz48>, TPixelXyz48, ulong>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz48>(ExtentPtr<ulong> output, ExtentPtr<TPixelXyz48> input)
            where TPixelXyz48 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz48>, TPixelXyz48, ulong>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz48>(Span<ulong> output, ReadOnlySpan<TPixelXyz48> input)
            where TPixelXyz48 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz48>, TPixelXyz48, ulong>(output, input);
        }

        private readonly unsafe struct Impl<TPixelXyz48> : IUnaryOperator<Impl<TPixelXyz48>, TPixelXyz48, ulong>
            where TPixelXyz48 : unmanaged
        {
            /// <summary>
            /// Static ctor verifies size of TPixelXyz48.
            /// </summary>
            static Impl()
            {
                // Both loops step by 6 bytes per pixel, so any other size is refused at type
                // setup.
                if (sizeof(TPixelXyz48) != 6)
                {
                    throw new InternalErrorException("The size of " + typeof(TPixelXyz48).FullName + " must be 6");
                }
            }

            public static void Invoke(ulong* pOutput, TPixelXyz48* pInput, int length)
            {
                var pInputByte = (byte*)pInput;

                // Input bytes 0 to 5 go to output bytes 0 to 5 and bytes 6 to 11 go to 8 to 13;
                // index 255 is out of range and yields 0 in bytes 6, 7, 14 and 15.
                var shuffleVec = Vector128.Create(
                            0, 1, 2, 3, 4, 5, 255, 255,
                            6, 7, 8, 9, 10, 11, 255, 255);

                // Sets the top 16 bits of each ulong, the fourth channel, to 0xFFFF.
                var alphaMask = Vector128.Create(0xFFFF_0000_0000_0000UL);

                // A 16-byte load needs 3 pixels (18 bytes) left; with 2 pixels (12 bytes) it would
                // read past the input.
                while (length >= 3)
                {
                    var pixelsRaw = Vector128.Load(pInputByte);
                    var pixelsShuffled = Vector128.Shuffle(pixelsRaw, shuffleVec);
                    var pixels = pixelsShuffled.AsUInt64();
                    pixels = Vector128.BitwiseOr(pixels, alphaMask);
                    Vector128.Store(pixels, pOutput);

                    // Two pixels are done per pass: 12 input bytes and 2 output ulongs.
                    pOutput += 2;
                    pInputByte += 12;
                    length -= 2;
                }

                var pInputUInt16 = (ushort*)pInputByte;

                // Handles up to 2 leftover pixels; for length 3, one vector pass does 2 and this
                // loop does 1, placing the three ushorts at bits 0, 16 and 32.
                while (length > 0)
                {
                    *pOutput = pInputUInt16[0] | ((ulong)pInputUInt16[1] << 16) | ((ulong)pInputUInt16[2] << 32) | 0xFFFF_0000_0000_0000UL;
                    pOutput++;
                    pInputUInt16 += 3;
                    length--;
                }
            }
        }
    }
}
