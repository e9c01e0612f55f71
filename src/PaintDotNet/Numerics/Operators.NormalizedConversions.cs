/*
 * Converts and scales buffers of channel data with hand-vectorized kernels. One kernel multiplies
 * the fourth float of each four-float pixel by a per-pixel scalar. The others widen normalized
 * bytes to floats or to 16-bit values, and normalized 16-bit values to floats. Each kernel is a
 * static Invoke on a private Impl struct that takes raw pointers and an element count, runs the
 * widest loop the hardware accelerates, then falls through narrower loops to a scalar tail. The
 * public Invoke overloads pass that Impl type, with the output and input buffers, to
 * Operator.Invoke.
 */
using System;
using System.Collections.Immutable;
using System.Numerics;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using PaintDotNet.Imaging;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public readonly partial struct MultiplyAlphaChannel
    {
        /// <summary>
        /// Kernel whose first input is a run of four-float pixels and whose second input is one
        /// float per pixel; the output has the same layout as the first input.
        /// </summary>
        private readonly struct Impl : IBinaryOperator<Impl, Vector128<float>, float, Vector128<float>>
        {
            /// <summary>
            /// Here length counts pixels, not floats, and each pointer step moves one pixel (16
            /// bytes) for pInput1 and pOutput but one float for pInput2. Lanes 0 to 2 are
            /// multiplied by 1 and stay as they were. Only lane 3 is scaled, so a pixel (0.4, 0.2,
            /// 0.1, 0.8) with scalar 0.5 becomes (0.4, 0.2, 0.1, 0.4).
            /// </summary>
            public static unsafe void Invoke(
                Vector128<float>* pOutput,
                Vector128<float>* pInput1,
                float* pInput2,
                int length)
            {
                // Exactly one of the three block loops runs, each in groups of four pixels, so the
                // tail loop below only ever sees 0 to 3 pixels. For example, length 7 gives one
                // block and three tail pixels.
                if (Vector512.IsHardwareAccelerated)
                {
                    for (; length >= 4; length -= 4)
                    {
                        // One 512-bit load covers 16 floats, which is four whole pixels, matching
                        // the four scalars read from pInput2.
                        Vector512<float> a4 = Vector512.Load((float*)pInput1);
                        Vector128<float> b4 = Vector128.Load(pInput2);
                        // Multiplier with 1 in every colour lane and the matching scalar in each
                        // pixel's lane 3, so the lanes line up with the four pixels of a4.
                        Vector512<float> c4 = Vector512.Create(1, 1, 1, b4[0], 1, 1, 1, b4[1], 1, 1, 1, b4[2], 1, 1, 1, b4[3]);
                        Vector512<float> d4 = a4 * c4;

                        Vector512.Store(d4, (float*)pOutput);

                        pOutput += 4;
                        pInput1 += 4;
                        pInput2 += 4;
                    }
                }
                else if (Vector256.IsHardwareAccelerated)
                {
                    // Each 256-bit load covers two pixels. pInput1 + 2 is Vector128 pointer
                    // arithmetic, so it skips two pixels (8 floats), not two floats.
                    for (; length >= 4; length -= 4)
                    {
                        Vector256<float> a2 = Vector256.Load((float*)pInput1);
                        Vector256<float> b2 = Vector256.Load((float*)(pInput1 + 2));
                        Vector128<float> c2 = Vector128.Load(pInput2);
                        // The first two scalars go to the pixels in a2 and the last two to the
                        // pixels in b2, in input order.
                        Vector256<float> d2 = Vector256.Create(1, 1, 1, c2[0], 1, 1, 1, c2[1]);
                        Vector256<float> e2 = Vector256.Create(1, 1, 1, c2[2], 1, 1, 1, c2[3]);
                        Vector256<float> s = a2 * d2;
                        Vector256<float> t = b2 * e2;

                        Vector256.Store(s, (float*)pOutput);
                        Vector256.Store(t, (float*)(pOutput + 2));

                        pOutput += 4;
                        pInput1 += 4;
                        pInput2 += 4;
                    }
                }
                else
                {
                    // This path works one pixel per Vector128 but still takes four pixels per
                    // pass. Since it is a while loop, length must be decremented inside the body.
                    while (length >= 4)
                    {
                        Vector128<float> a = Vector128.Load((float*)pInput1);
                        Vector128<float> b = Vector128.Load((float*)(pInput1 + 1));
                        Vector128<float> c = Vector128.Load((float*)(pInput1 + 2));
                        Vector128<float> d = Vector128.Load((float*)(pInput1 + 3));
                        Vector128<float> e = Vector128.Load(pInput2);
                        // Each multiplier scales only lane 3 of its own pixel, using the scalar at
                        // the same index in pInput2.
                        Vector128<float> f = Vector128.Create(1, 1, 1, e[0]);
                        Vector128<float> g = Vector128.Create(1, 1, 1, e[1]);
                        Vector128<float> h = Vector128.Create(1, 1, 1, e[2]);
                        Vector128<float> i = Vector128.Create(1, 1, 1, e[3]);
                        Vector128<float> j = a * f;
                        Vector128<float> k = b * g;
                        Vector128<float> l = c * h;
                        Vector128<float> m = d * i;

                        Vector128.Store(j, (float*)pOutput);
                        Vector128.Store(k, (float*)(pOutput + 1));
                        Vector128.Store(l, (float*)(pOutput + 2));
                        Vector128.Store(m, (float*)(pOutput + 3));

                        pOutput += 4;
                        pInput1 += 4;
                        pInput2 += 4;
                        length -= 4;
                    }
                }

                // Handles the 0 to 3 pixels left by the block loop one at a time, with the same
                // lane-3-only multiplier.
                while (length > 0)
                {
                    Vector128<float> a = Vector128.Load((float*)pInput1);
                    float b = *pInput2;

                    Vector128<float> c = Vector128.Create(1, 1, 1, b);
                    Vector128<float> d = a * c;

                    Vector128.Store(d, (float*)pOutput);

                    pOutput++;
                    pInput1++;
                    pInput2++;
                    length--;
                }
            }
        }
    }

    /// <summary>
    /// Widens normalized bytes to floats, one float per byte, using VectorUtil for the vector paths
    /// and ByteUtil for the tail.
    /// </summary>
    public static class NormalizedByteToFloat
    {
        private readonly struct Impl : IUnaryOperator<Impl, byte, float>
        {
            /// <summary>
            /// The stages run in sequence: 64-byte, 32-byte, 16-byte and 4-byte blocks, then single
            /// bytes. Leftovers from a wider stage fall through to the next one. For example,
            /// length 100 with both wide paths accelerated gives 64, then 32, then skips the 16
            /// loop, then does one 4-byte block, leaving nothing for the scalar loop.
            /// </summary>
            public static unsafe void Invoke(float* pOutput, byte* pInput, int length)
            {
                // The length test sits outside the do/while because its body runs once before the
                // condition is checked, so it would otherwise read past short inputs.
                if ((length >= 64) && Vector512.IsHardwareAccelerated)
                {
                    do
                    {
                        Vector512<byte> a32 = Vector512.Load(pInput);

                        Vector512<uint> b32, c32, d32, e32;

                        if (Avx512F.IsSupported)
                        {
                            // Widen on x86 can be done more optimally, so we special track it

                            b32 = Avx512F.ConvertToVector512Int32(Avx512F.ExtractVector128(a32, 0)).AsUInt32();
                            // ExtractVector128(a32, n) yields bytes 16n to 16n+15, and
                            // ConvertToVector512Int32 zero-extends those 16 bytes into 16 ints.
                            // That puts b32 to e32 in input order, the same order the Widen
                            // fallback produces.
                            c32 = Avx512F.ConvertToVector512Int32(Avx512F.ExtractVector128(a32, 1)).AsUInt32();
                            d32 = Avx512F.ConvertToVector512Int32(Avx512F.ExtractVector128(a32, 2)).AsUInt32();
                            e32 = Avx512F.ConvertToVector512Int32(Avx512F.ExtractVector128(a32, 3)).AsUInt32();
                        }
                        else
                        {
                            (Vector512<ushort> b16, Vector512<ushort> c16) = Vector512.Widen(a32);
                            (b32, c32) = Vector512.Widen(b16);
                            (d32, e32) = Vector512.Widen(c16);
                        }

                        // Every int lane holds a value from 0 to 255, which is the range this
                        // helper's name says it expects.
                        Vector512<float> f32 = VectorUtil.ConvertNormalizedByteInInt32ToFloat(b32.AsInt32());
                        Vector512<float> g32 = VectorUtil.ConvertNormalizedByteInInt32ToFloat(c32.AsInt32());
                        Vector512<float> h32 = VectorUtil.ConvertNormalizedByteInInt32ToFloat(d32.AsInt32());
                        Vector512<float> i32 = VectorUtil.ConvertNormalizedByteInInt32ToFloat(e32.AsInt32());

                        Vector512.Store(f32, pOutput);
                        // The offsets step by 0x10 floats, one Vector512<float>, so the four
                        // results are written back contiguously in input order.
                        Vector512.Store(g32, pOutput + 0x10);
                        Vector512.Store(h32, pOutput + 0x20);
                        Vector512.Store(i32, pOutput + 0x30);

                        pInput += 64;
                        pOutput += 64;
                        length -= 64;
                    }
                    while (length >= 64);
                }

                if ((length >= 32) && Vector256.IsHardwareAccelerated)
                {
                    do
                    {
                        Vector256<byte> a16 = Vector256.Load(pInput);

                        Vector256<uint> b16, c16, d16, e16;

                        // ConvertToVector256Int32 on a 128-bit byte vector widens only its low 8
                        // bytes. Shifting each 128-bit lane right by 8 bytes moves bytes 8 to 15
                        // and 24 to 31 into those low positions. That makes b16, c16, d16 and e16
                        // cover bytes 0 to 7, 8 to 15, 16 to 23 and 24 to 31.
                        if (Avx2.IsSupported)
                        {
                            // Widen on x86 can be done more optimally, so we special track it

                            Vector256<byte> f16 = Avx2.ShiftRightLogical128BitLane(a16, 8);

                            b16 = Avx2.ConvertToVector256Int32(Avx2.ExtractVector128(a16, 0)).AsUInt32();
                            c16 = Avx2.ConvertToVector256Int32(Avx2.ExtractVector128(f16, 0)).AsUInt32();
                            d16 = Avx2.ConvertToVector256Int32(Avx2.ExtractVector128(a16, 1)).AsUInt32();
                            e16 = Avx2.ConvertToVector256Int32(Avx2.ExtractVector128(f16, 1)).AsUInt32();
                        }
                        else
                        {
                            (Vector256<ushort> b8, Vector256<ushort> c8) = Vector256.Widen(a16);
                            (b16, c16) = Vector256.Widen(b8);
                            (d16, e16) = Vector256.Widen(c8);
                        }

                        Vector256<float> f16f = VectorUtil.ConvertNormalizedByteInInt32ToFloat(b16.AsInt32());
                        Vector256<float> g16f = VectorUtil.ConvertNormalizedByteInInt32ToFloat(c16.AsInt32());
                        Vector256<float> h16f = VectorUtil.ConvertNormalizedByteInInt32ToFloat(d16.AsInt32());
                        Vector256<float> i16f = VectorUtil.ConvertNormalizedByteInInt32ToFloat(e16.AsInt32());

                        Vector256.Store(f16f, pOutput);
                        Vector256.Store(g16f, pOutput + 0x8);
                        Vector256.Store(h16f, pOutput + 0x10);
                        Vector256.Store(i16f, pOutput + 0x18);

                        pInput += 32;
                        pOutput += 32;
                        length -= 32;
                    }
                    while (length >= 32);
                }

                // This 16-byte stage has no acceleration check, so it runs on every machine for
                // whatever the wider stages left.
                while (length >= 16)
                {
                    (Vector128<ushort> am, Vector128<ushort> bm) = Vector128.Widen(Vector128.Load(pInput));
                    (Vector128<uint> a8, Vector128<uint> b8) = Vector128.Widen(am);
                    (Vector128<uint> c8, Vector128<uint> d8) = Vector128.Widen(bm);

                    Vector128<float> e8 = VectorUtil.ConvertNormalizedByteInInt32ToFloat(a8.AsInt32());
                    Vector128<float> f8 = VectorUtil.ConvertNormalizedByteInInt32ToFloat(b8.AsInt32());
                    Vector128<float> g8 = VectorUtil.ConvertNormalizedByteInInt32ToFloat(c8.AsInt32());
                    Vector128<float> h8 = VectorUtil.ConvertNormalizedByteInInt32ToFloat(d8.AsInt32());

                    Vector128.Store(e8, pOutput);
                    Vector128.Store(f8, pOutput + 4);
                    Vector128.Store(g8, pOutput + 8);
                    Vector128.Store(h8, pOutput + 12);

                    pInput += 16;
                    pOutput += 16;
                    length -= 16;
                }

                while (length >= 4)
                {
                    // The four bytes are read as one uint. CreateScalarUnsafe leaves the upper
                    // lanes unspecified, but the two WidenLower calls keep only the low four
                    // bytes, so only the loaded values reach the output.
                    uint value = *(uint*)pInput;

                    Vector128<byte> a4 = Vector128.CreateScalarUnsafe(value).AsByte();
                    Vector128<ushort> b4 = Vector128.WidenLower(a4);
                    Vector128<uint> c4 = Vector128.WidenLower(b4);
                    Vector128<float> d4 = VectorUtil.ConvertNormalizedByteInInt32ToFloat(c4.AsInt32());

                    Vector128.Store(d4, pOutput);

                    pInput += 4;
                    pOutput += 4;
                    length -= 4;
                }

                while (length > 0)
                {
                    // Tail of 0 to 3 bytes, converted one at a time.
                    float result = ByteUtil.ConvertNormalizedToFloat(*pInput);
                    *pOutput = result;

                    pInput++;
                    pOutput++;
                    length--;
                }
            }
        }

        /// <summary>
        /// The three overloads differ only in buffer type and all run the same Impl kernel.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<float> output, RegionPtr<byte> input)
        {
            Operator.Invoke<Impl, byte, float>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<float> output, ExtentPtr<byte> input)
        {
            Operator.Invoke<Impl, byte, float>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<float> output, ReadOnlySpan<byte> input)
        {
            Operator.Invoke<Impl, byte, float>(output, input);
        }
    }

    /// <summary>
    /// Widens normalized bytes to normalized 16-bit values.
    /// </summary>
    public static class NormalizedByteToNormalizedUInt16
    {
        private readonly struct Impl : IUnaryOperator<Impl, byte, ushort>
        {
            /// <summary>
            /// Multiplying by 0x0101 (257) copies each byte into both halves of its ushort, so 0xAB
            /// becomes 0xABAB, 0 stays 0 and 255 becomes 65535. The result cannot overflow because
            /// 255 × 257 = 65535.
            /// </summary>
            public static unsafe void Invoke(ushort* pOutput, byte* pInput, int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    while (length >= 32)
                    {
                        // ToVector512Unsafe leaves the upper half unspecified, and WidenLower
                        // reads only the lower 32 bytes that were actually loaded.
                        Vector512<ushort> a32 = Vector512.WidenLower(Vector256.Load(pInput).ToVector512Unsafe());
                        Vector512<ushort> b32 = a32 * Vector512.Create((ushort)0x0101);

                        Vector512.Store(b32, pOutput);

                        pOutput += 32;
                        pInput += 32;
                        length -= 32;
                    }
                }

                // These blocks are plain ifs, not an else chain, so the 256-bit loop picks up the
                // 16 to 31 bytes the 512-bit loop leaves.
                if (Vector256.IsHardwareAccelerated)
                {
                    while (length >= 16)
                    {
                        Vector256<ushort> a16 = Vector256.WidenLower(Vector128.Load(pInput).ToVector256Unsafe());
                        Vector256<ushort> b16 = a16 * Vector256.Create((ushort)0x0101);

                        Vector256.Store(b16, pOutput);

                        pOutput += 16;
                        pInput += 16;
                        length -= 16;
                    }
                }

                // When Vector64 is accelerated, the 4-byte loop is skipped, so up to 7 bytes reach
                // the scalar tail; otherwise at most 3 do.
                if (Vector64.IsHardwareAccelerated)
                {
                    while (length >= 8)
                    {
                        Vector128<ushort> a8 = Vector128.WidenLower(Vector64.Load(pInput).ToVector128Unsafe());
                        Vector128<ushort> b8 = a8 * Vector128.Create((ushort)0x0101);

                        Vector128.Store(b8, pOutput);

                        pOutput += 8;
                        pInput += 8;
                        length -= 8;
                    }
                }
                else
                {
                    while (length >= 4)
                    {
                        // Four bytes widen to four ushorts that fill the low 64 bits of c4, and
                        // those are written with a single ulong store.
                        Vector128<byte> a4 = Vector128.CreateScalarUnsafe(*(uint*)pInput).AsByte();
                        Vector128<ushort> b4 = Vector128.WidenLower(a4);
                        Vector128<ushort> c4 = b4 * Vector128.Create((ushort)0x0101);

                        *(ulong*)pOutput = c4.AsUInt64().ToScalar();

                        pOutput += 4;
                        pInput += 4;
                        length -= 4;
                    }
                }

                // Per-byte tail for whatever the block loops left.
                while (length > 0)
                {
                    *pOutput = ColorComponentUtil.Convert8UTo16U(*pInput);

                    pOutput++;
                    pInput++;
                    length--;
                }
            }
        }

        /// <summary>
        /// The overloads forward their buffers to the shared Impl kernel.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<ushort> output, RegionPtr<byte> input)
        {
            Operator.Invoke<Impl, byte, ushort>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<ushort> output, ExtentPtr<byte> input)
        {
            Operator.Invoke<Impl, byte, ushort>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<ushort> output, ReadOnlySpan<byte> input)
        {
            Operator.Invoke<Impl, byte, ushort>(output, input);
        }
    }

    /// <summary>
    /// Widens normalized 16-bit values to floats, one float per ushort.
    /// </summary>
    public static class NormalizedUInt16ToFloat
    {
        private readonly struct Impl : IUnaryOperator<Impl, ushort, float>
        {
            /// <summary>
            /// Here length counts ushorts. The stages take 32, 16 and 8 elements, then single
            /// values. For example, length 45 with both wide paths accelerated gives 32, skips the
            /// 16 loop, then does 8, leaving 5 for the scalar loop.
            /// </summary>
            public static unsafe void Invoke(float* pOutput, ushort* pInput, int length)
            {
                // The length test guards the do/while, whose body runs before its condition is
                // checked.
                if ((length >= 32) && Vector512.IsHardwareAccelerated)
                {
                    do
                    {
                        (Vector512<uint> a32, Vector512<uint> b32) = Vector512.Widen(Vector512.Load(pInput));

                        // Widen splits the 32 loaded ushorts into lower and upper halves of 16
                        // uints each, so c32 and d32 are stored in input order at offsets 0 and
                        // 0x10.
                        Vector512<float> c32 = VectorUtil.ConvertNormalizedUInt16InInt32ToFloat(a32.AsInt32());
                        Vector512<float> d32 = VectorUtil.ConvertNormalizedUInt16InInt32ToFloat(b32.AsInt32());

                        Vector512.Store(c32, pOutput);
                        Vector512.Store(d32, pOutput + 0x10);

                        pInput += 32;
                        pOutput += 32;
                        length -= 32;
                    }
                    while (length >= 32);
                }

                if ((length >= 16) && Vector256.IsHardwareAccelerated)
                {
                    do
                    {
                        (Vector256<uint> a16, Vector256<uint> b16) = Vector256.Widen(Vector256.Load(pInput));

                        Vector256<float> c16 = VectorUtil.ConvertNormalizedUInt16InInt32ToFloat(a16.AsInt32());
                        Vector256<float> d16 = VectorUtil.ConvertNormalizedUInt16InInt32ToFloat(b16.AsInt32());

                        Vector256.Store(c16, pOutput);
                        Vector256.Store(d16, pOutput + 0x8);

                        pInput += 16;
                        pOutput += 16;
                        length -= 16;
                    }
                    while (length >= 16);
                }

                // Runs without an acceleration check and takes eight ushorts per pass as two
                // four-float results.
                while (length >= 8)
                {
                    (Vector128<uint> a8, Vector128<uint> b8) = Vector128.Widen(Vector128.Load(pInput));

                    Vector128<float> c8 = VectorUtil.ConvertNormalizedUInt16InInt32ToFloat(a8.AsInt32());
                    Vector128<float> d8 = VectorUtil.ConvertNormalizedUInt16InInt32ToFloat(b8.AsInt32());

                    Vector128.Store(c8, pOutput);
                    Vector128.Store(d8, pOutput + 4);

                    pInput += 8;
                    pOutput += 8;
                    length -= 8;
                }

                // Tail of 0 to 7 values, converted one at a time with UInt16Util.
                while (length > 0)
                {
                    float result = UInt16Util.ConvertNormalizedToFloat(*pInput);
                    *pOutput = result;

                    pInput++;
                    pOutput++;
                    length--;
                }
            }
        }

        /// <summary>
        /// Each overload forwards to Operator.Invoke with the same Impl kernel.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<float> output, RegionPtr<ushort> input)
        {
            Operator.Invoke<Impl, ushort, float>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<float> output, ExtentPtr<ushort> input)
        {
            Operator.Invoke<Impl, ushort, float>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<float> output, ReadOnlySpan<ushort> input)
        {
            Operator.Invoke<Impl, ushort, float>(output, input);
        }
    }

    public static partial class NormalizedUInt16ToNormalizedByte
    {
        /// <summary>
        /// Overloads for the ushort-to-byte conversion, forwarding their buffers to Operator.Invoke
        /// with that class's Impl kernel.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<byte> output, RegionPtr<ushort> input)
        {
            Operator.Invoke<Impl, ushort, byte>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<byte> output, ExtentPtr<ushort> input)
        {
            Operator.Invoke<Impl, ushort, byte>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<byte> output, ReadOnlySpan<ushort> input)
        {
            Operator.Invoke<Impl, ushort, byte>(output, input);
        }
    }
}
