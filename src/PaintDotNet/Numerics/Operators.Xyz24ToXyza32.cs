/*
 * Widens 3-byte pixels to 32-bit pixels. The three input bytes go to the low 24 bits in the same
 * order, and the top byte is filled with alpha. Impl writes an alpha of 0xFF, and AlphaImpl writes
 * a caller-given byte. Both check at type setup that TPixelXyz24 is 3 bytes. Each then runs a
 * 128-bit shuffle loop while enough input remains for a full 16-byte load, and finishes the
 * remaining pixels one at a time. The public Invoke overloads only pick the Impl and pass
 * RegionPtr, ExtentPtr or span buffers to Operator.Invoke.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    /// <summary>
    /// 24-bit Xyz to 32-bit Xyza operator.
    /// </summary>
    public static class Xyz24ToXyza32
    {
        /// <summary>
        /// Performs the conversion across the entire span.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz24>(RegionPtr<uint> output, RegionPtr<TPixelXyz24> input)
            where TPixelXyz24 : unmanaged
        {
            // Opaque variant: each output's top byte becomes 0xFF.
            Operator.Invoke<Impl<TPixelXyz24>, TPixelXyz24, uint>(output, input);
        }

        /// <inheritdoc cref="Invoke{TPixelXyz24}(RegionPtr{uint}, RegionPtr{TPixelXyz24})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz24>(ExtentPtr<uint> output, ExtentPtr<TPixelXyz24> input)
            where TPixelXyz24 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz24>, TPixelXyz24, uint>(output, input);
        }

        /// <inheritdoc cref="Invoke{TPixelXyz24}(RegionPtr{uint}, RegionPtr{TPixelXyz24})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz24>(Span<uint> output, ReadOnlySpan<TPixelXyz24> input)
            where TPixelXyz24 : unmanaged
        {
            Operator.Invoke<Impl<TPixelXyz24>, TPixelXyz24, uint>(output, input);
        }

        /// <inheritdoc cref="Invoke{TPixelXyz24}(RegionPtr{uint}, RegionPtr{TPixelXyz24})" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz24>(RegionPtr<uint> output, RegionPtr<TPixelXyz24> input, byte alpha)
            where TPixelXyz24 : unmanaged
        {
            // Variant with a constant alpha, routed through the binary const-operand form of
            // Operator.Invoke.
            Operator.Invoke<AlphaImpl<TPixelXyz24>, TPixelXyz24, byte, uint>(output, input, alpha);
        }

        /// <inheritdoc cref="Invoke{TPixelXyz24}(RegionPtr{uint}, RegionPtr{TPixelXyz24}, byte)" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz24>(ExtentPtr<uint> output, ExtentPtr<TPixelXyz24> input, byte alpha)
            where TPixelXyz24 : unmanaged
        {
            Operator.Invoke<AlphaImpl<TPixelXyz24>, TPixelXyz24, byte, uint>(output, input, alpha);
        }

        /// <inheritdoc cref="Invoke{TPixelXyz24}(RegionPtr{uint}, RegionPtr{TPixelXyz24}, byte)" />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke<TPixelXyz24>(Span<uint> output, ReadOnlySpan<TPixelXyz24> input, byte alpha)
            where TPixelXyz24 : unmanaged
        {
            Operator.Invoke<AlphaImpl<TPixelXyz24>, TPixelXyz24, byte, uint>(output, input, alpha);
        }

        /// <summary>
        /// Kernel that treats the input purely as bytes; TPixelXyz24's layout matters only through
        /// its size.
        /// </summary>
        private readonly unsafe struct Impl<TPixelXyz24> : IUnaryOperator<Impl<TPixelXyz24>, TPixelXyz24, uint>
            where TPixelXyz24 : unmanaged
        {
            /// <summary>
            /// Static ctor verifies size of TPixelXyz24.
            /// </summary>
            static Impl()
            {
                // The loop steps by 3 bytes per pixel, so any other size would misread pixels; a
                // throw here makes the type's first use fail with a TypeInitializationException.
                if (sizeof(TPixelXyz24) != 3)
                {
                    throw new InternalErrorException("The size of " + typeof(TPixelXyz24).FullName + " must be 3");
                }
            }

            public static void Invoke(uint* pOutput, TPixelXyz24* pInput, int length)
            {
                var pInputByte = (byte*)pInput;

                // Output byte n takes input byte index[n]; index 255 is out of range, so
                // Vector128.Shuffle writes 0 there, clearing each pixel's top byte for the OR that
                // follows.
                var shuffleVec = Vector128.Create(
                            0, 1, 2, 255,
                            3, 4, 5, 255,
                            6, 7, 8, 255,
                            9, 10, 11, 255).AsByte();

                // ORed into every uint to set the top byte to 0xFF.
                var fallbackMask = Vector128.Create(0xFF000000u);

                // Each pass loads 16 bytes but uses only 12, so at least 6 pixels (18 bytes) must
                // remain for the load to stay inside the input; at 5 pixels, 15 bytes, it would
                // overrun.
                while (length >= 2 * 3)
                {
                    var pixelsRaw = Vector128.Load(pInputByte);
                    var pixelsShuffled = Vector128.Shuffle(pixelsRaw, shuffleVec);
                    var pixels = pixelsShuffled.AsUInt32();
                    pixels = Vector128.BitwiseOr(pixels, fallbackMask);
                    Vector128.Store(pixels, pOutput);

                    // Four pixels are done per pass: 12 input bytes and 4 output uints.
                    pOutput += 4;
                    pInputByte += 12;
                    length -= 4;
                }

                // Handles whatever the vector loop left, up to 5 pixels; for length 6, one vector
                // pass converts 4 pixels and this loop does 2.
                while (length > 0)
                {
                    *pOutput = (uint)(pInputByte[0] | (pInputByte[1] << 8) | (pInputByte[2] << 16) | 0xFF00_0000u);
                    // The loop's bytes 0x10, 0x20, 0x30 produce 0xFF302010.
                    pOutput++;
                    pInputByte += 3;
                    length--;
                }
            }
        }

        /// <summary>
        /// Same algorithm as Impl, with the top byte taken from the alpha argument instead of 0xFF.
        /// </summary>
        private readonly struct AlphaImpl<TPixelXyz24> : IBinaryOperatorExtentConstIntoExtent<AlphaImpl<TPixelXyz24>, TPixelXyz24, byte, uint>
            where TPixelXyz24 : unmanaged
        {
            /// <summary>
            /// Static ctor verifies size of TPixelXyz24.
            /// </summary>
            static unsafe AlphaImpl()
            {
                // Same 3-byte size check as Impl, with the same failure on first use.
                if (sizeof(TPixelXyz24) != 3)
                {
                    throw new InternalErrorException("The size of " + typeof(TPixelXyz24).FullName + " must be 3");
                }
            }

            public static unsafe void Invoke(uint* pOutput, TPixelXyz24* pInput, byte alpha, int length)
            {
                var pInputByte = (byte*)pInput;

                // Index 255 zeroes the top byte, so the OR below sets it to exactly alpha.
                var shuffleVec = Vector128.Create(
                        0, 1, 2, 255,
                        3, 4, 5, 255,
                        6, 7, 8, 255,
                        9, 10, 11, 255).AsByte();

                // Alpha is moved into bits 24 to 31; alpha 0x80 gives 0x8000_0000.
                var alphaConstant = (uint)alpha << 24;
                var fallbackMask = Vector128.Create(alphaConstant);

                // At least 6 pixels must remain so the 16-byte load stays in bounds, as in Impl.
                while (length >= 2 * 3)
                {
                    var pixelsRaw = Vector128.Load(pInputByte);
                    var pixelsShuffled = Vector128.Shuffle(pixelsRaw, shuffleVec);
                    var pixels = pixelsShuffled.AsUInt32();
                    pixels = Vector128.BitwiseOr(pixels, fallbackMask);
                    Vector128.Store(pixels, pOutput);

                    pOutput += 4;
                    pInputByte += 12;
                    length -= 4;
                }

                // Scalar tail for the up to 5 remaining pixels, using the same alpha constant.
                while (length > 0)
                {
                    *pOutput = (uint)(pInputByte[0] | (pInputByte[1] << 8) | (pInputByte[2] << 16) | alphaConstant);
                    pOutput++;
                    pInputByte += 3;
                    length--;
                }
            }
        }
    }
}
