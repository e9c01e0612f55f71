/*
 * Converts pixels of four 16-bit components into pixels of four 8-bit components by keeping the
 * high byte of each component, then applies the XYZW-to-ZYXW byte shuffle helper. Each vector step
 * loads two vectors of 64-bit pixels and shifts every 16-bit lane right by 8. It then narrows both
 * into one byte vector in pixel order, shuffles it and stores it as 32-bit pixels. Widths cascade
 * from 512 to 256 to 128 bits, and a per-pixel loop finishes the remainder.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class Xyzw64ToZyxw32
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(RegionPtr<uint> output, RegionPtr<ulong> input)
        {
            Operator.Invoke<Impl, ulong, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(ExtentPtr<uint> output, ExtentPtr<ulong> input)
        {
            Operator.Invoke<Impl, ulong, uint>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(Span<uint> output, ReadOnlySpan<ulong> input)
        {
            Operator.Invoke<Impl, ulong, uint>(output, input);
        }

        private readonly struct Impl : IUnaryOperator<Impl, ulong, uint>
        {
            public static unsafe void Invoke(uint* pOutput, ulong* pInput, int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    for (; length >= Vector512<uint>.Count; length -= Vector512<uint>.Count)
                    {
                        // One Vector512<ulong> holds 8 pixels, so the two loads cover the 16
                        // output pixels of one Vector512<uint>. That is also why pInput advances
                        // by Vector512<uint>.Count ulongs.
                        Vector512<ushort> xzLo = Vector512.AsUInt16(Vector512.Load(pInput));
                        Vector512<ushort> ywLo = Vector512.AsUInt16(Vector512.Load(pInput + Vector512<ulong>.Count));
                        // Shifting by 8 keeps the high byte and truncates rather than rounds:
                        // 0x80FF becomes 0x0080 and 0xFFFF becomes 0x00FF, so every lane fits in a
                        // byte before narrowing.
                        Vector512<ushort> xzHi = Vector512.ShiftRightLogical(xzLo, 8);
                        Vector512<ushort> ywHi = Vector512.ShiftRightLogical(ywLo, 8);
                        // Narrow drops the upper byte of each 16-bit lane, which is already zero
                        // after the shift. It places the first vector's lanes before the second's,
                        // so the bytes keep pixel order.
                        Vector512<byte> vector = Vector512.Narrow(xzHi, ywHi);
                        vector = VectorUtil.ShuffleXyzwToZyxw(vector);
                        Vector512.Store(vector, (byte*)pOutput);

                        pOutput += Vector512<uint>.Count;
                        pInput += Vector512<uint>.Count;
                    }
                }

                if (Vector256.IsHardwareAccelerated)
                {
                    for (; length >= Vector256<uint>.Count; length -= Vector256<uint>.Count)
                    {
                        Vector256<ushort> xzLo = Vector256.AsUInt16(Vector256.Load(pInput));
                        Vector256<ushort> ywLo = Vector256.AsUInt16(Vector256.Load(pInput + Vector256<ulong>.Count));
                        Vector256<ushort> xzHi = Vector256.ShiftRightLogical(xzLo, 8);
                        Vector256<ushort> ywHi = Vector256.ShiftRightLogical(ywLo, 8);
                        Vector256<byte> vector = Vector256.Narrow(xzHi, ywHi);
                        vector = VectorUtil.ShuffleXyzwToZyxw(vector);
                        Vector256.Store(vector, (byte*)pOutput);

                        pOutput += Vector256<uint>.Count;
                        pInput += Vector256<uint>.Count;
                    }
                }

                // This loop runs whatever the acceleration flags say, taking 4 pixels per step
                // from two 2-pixel loads.
                for (; length >= Vector128<uint>.Count; length -= Vector128<uint>.Count)
                {
                    Vector128<ushort> xzLo = Vector128.AsUInt16(Vector128.Load(pInput));
                    Vector128<ushort> ywLo = Vector128.AsUInt16(Vector128.Load(pInput + Vector128<ulong>.Count));
                    Vector128<ushort> xzHi = Vector128.ShiftRightLogical(xzLo, 8);
                    Vector128<ushort> ywHi = Vector128.ShiftRightLogical(ywLo, 8);
                    Vector128<byte> vector = Vector128.Narrow(xzHi, ywHi);
                    vector = VectorUtil.ShuffleXyzwToZyxw(vector);
                    Vector128.Store(vector, (byte*)pOutput);

                    pOutput += Vector128<uint>.Count;
                    pInput += Vector128<uint>.Count;
                }

                for (; length > 0; --length)
                {
                    // CreateScalarUnsafe leaves the upper element unspecified, and the second half
                    // of the narrow is zero. Only the low 32 bits of the shuffled result are read
                    // back as the one output pixel.
                    Vector128<ushort> wide = Vector128.AsUInt16(Vector128.CreateScalarUnsafe(*pInput));
                    Vector128<byte> temp = Vector128.Narrow(
                        Vector128.ShiftRightLogical(wide, 8),
                        Vector128<ushort>.Zero);
                    temp = VectorUtil.ShuffleXyzwToZyxw(temp);
                    uint result = Vector128.ToScalar(Vector128.AsUInt32(temp));
                    *pOutput = result;

                    ++pOutput;
                    ++pInput;
                }
            }
        }
    }
}
