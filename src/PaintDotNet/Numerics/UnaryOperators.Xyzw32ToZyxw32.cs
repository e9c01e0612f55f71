/*
 * Copies 32-bit pixels from input to output through the XYZW-to-ZYXW shuffle helpers. The three
 * public overloads differ only in buffer shape, and each routes to Operator.Invoke with Impl as
 * the kernel type. Impl runs the pixels through 512-bit, then 256-bit, then 128-bit vectors and
 * finishes any leftovers one at a time. Each stage takes only what the wider stage left.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class Xyzw32ToZyxw32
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
                // Each wide stage leaves fewer pixels than its own count. For example, with 37
                // pixels and 512-bit support, two steps of 16 leave 5. The 256-bit loop (8) does
                // nothing, the 128-bit loop takes 4 and the scalar loop handles the last 1.
                if (Vector512.IsHardwareAccelerated)
                {
                    for (; length >= Vector512<uint>.Count; length -= Vector512<uint>.Count)
                    {
                        // The data is viewed as bytes so the shuffle can move single components,
                        // while the pointers still advance in uint elements: 64 bytes are 16
                        // pixels.
                        Vector512<byte> vector = Vector512.Load<byte>((byte*)pInput);
                        vector = VectorUtil.ShuffleXyzwToZyxw(vector);
                        Vector512.Store(vector, (byte*)pOutput);

                        pInput += Vector512<uint>.Count;
                        pOutput += Vector512<uint>.Count;
                    }
                }

                if (Vector256.IsHardwareAccelerated)
                {
                    for (; length >= Vector256<uint>.Count; length -= Vector256<uint>.Count)
                    {
                        Vector256<byte> vector = Vector256.Load<byte>((byte*)pInput);
                        vector = VectorUtil.ShuffleXyzwToZyxw(vector);
                        Vector256.Store(vector, (byte*)pOutput);

                        pInput += Vector256<uint>.Count;
                        pOutput += Vector256<uint>.Count;
                    }
                }

                // This loop has no acceleration check, so it runs on every path, including where
                // Vector128 is not accelerated.
                for (; length >= Vector128<uint>.Count; length -= Vector128<uint>.Count)
                {
                    Vector128<byte> vector = Vector128.Load<byte>((byte*)pInput);
                    vector = VectorUtil.ShuffleXyzwToZyxw(vector);
                    Vector128.Store(vector, (byte*)pOutput);

                    pInput += Vector128<uint>.Count;
                    pOutput += Vector128<uint>.Count;
                }

                for (; length > 0; --length)
                {
                    uint result = ColorComponentUtil.XyzwToZyxw(*pInput);
                    *pOutput = result;

                    ++pOutput;
                    ++pInput;
                }
            }
        }
    }
}
