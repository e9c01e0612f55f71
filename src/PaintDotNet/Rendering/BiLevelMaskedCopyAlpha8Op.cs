/*
 * Copies 8-bit alpha values from a source run to a destination run, writing only bytes whose
 * source value is nonzero, so a zero source byte leaves its destination byte unchanged. With SSE2,
 * a loop handles 64 bytes per pass, a second loop handles remaining 16-byte blocks, and a scalar
 * loop finishes the rest; without SSE2 the scalar loop does it all.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    internal struct BiLevelMaskedCopyAlpha8Op
        : IPixelExtentBinaryOp<ColorAlpha8>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void Apply(void* pDst, void* pSrc, int count)
        {
            byte* dst = (byte*)pDst;
            byte* src = (byte*)pSrc;

            if (Sse2.IsSupported)
            {
                Vector128<byte> ones = Vector128<byte>.AllBitsSet;

                // Unrolled four times for 64 bytes per pass; LoadVector128 reads unaligned, so
                // neither pointer needs 16-byte alignment.
                while (count >= Vector128<byte>.Count * 4)
                {
                    Vector128<byte> src0 = Sse2.LoadVector128(src + (Vector128<byte>.Count * 0));
                    Vector128<byte> src1 = Sse2.LoadVector128(src + (Vector128<byte>.Count * 1));
                    Vector128<byte> src2 = Sse2.LoadVector128(src + (Vector128<byte>.Count * 2));
                    Vector128<byte> src3 = Sse2.LoadVector128(src + (Vector128<byte>.Count * 3));

                    // CompareEqual gives 0xFF in each lane whose source byte is zero, so after the
                    // XOR below a lane is 0xFF exactly where the source is nonzero.
                    Vector128<byte> output0mask = Sse2.CompareEqual(src0, Vector128<byte>.Zero);
                    Vector128<byte> output1mask = Sse2.CompareEqual(src1, Vector128<byte>.Zero);
                    Vector128<byte> output2mask = Sse2.CompareEqual(src2, Vector128<byte>.Zero);
                    Vector128<byte> output3mask = Sse2.CompareEqual(src3, Vector128<byte>.Zero);

                    output0mask = Sse2.Xor(output0mask, ones); // invert select bits so that we get "if not zero, write to output"
                    output1mask = Sse2.Xor(output1mask, ones);
                    output2mask = Sse2.Xor(output2mask, ones);
                    output3mask = Sse2.Xor(output3mask, ones);

                    // implicit nontemporal write
                    Sse2.MaskMove(src0, output0mask, dst + (Vector128<byte>.Count * 0));
                    // MaskMove stores only lanes whose mask high bit is set, so bytes behind zero
                    // source values are never written.
                    Sse2.MaskMove(src1, output1mask, dst + (Vector128<byte>.Count * 1));
                    Sse2.MaskMove(src2, output2mask, dst + (Vector128<byte>.Count * 2));
                    Sse2.MaskMove(src3, output3mask, dst + (Vector128<byte>.Count * 3));

                    dst += Vector128<byte>.Count * 4;
                    src += Vector128<byte>.Count * 4;
                    count -= Vector128<byte>.Count * 4;
                }

                // Example: a count of 40 skips the unrolled loop, runs this loop twice for 32
                // bytes and leaves 8 for the scalar loop.
                while (count >= Vector128<byte>.Count)
                {
                    Vector128<byte> src0 = Sse2.LoadVector128(src + (Vector128<byte>.Count * 0));
                    Vector128<byte> output0mask = Sse2.CompareEqual(src0, Vector128<byte>.Zero);
                    output0mask = Sse2.Xor(output0mask, ones);

                    // implicit nontemporal write
                    Sse2.MaskMove(src0, output0mask, dst + (Vector128<byte>.Count * 0));

                    dst += Vector128<byte>.Count;
                    src += Vector128<byte>.Count;
                    count -= Vector128<byte>.Count;
                }
            }

            // For a byte, value > 0 means nonzero, matching the vector mask rule.
            while (count > 0)
            {
                byte value = *src;

                if (value > 0)
                {
                    *dst = value;
                }

                ++dst;
                ++src;
                --count;
            }
        }
    }
}
