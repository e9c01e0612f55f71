/*
 * Converts floats to normalized bytes, one per input element, through Operator.Invoke with Impl as
 * the per-run operator. Impl runs 64-, 32- and 16-element vector loops in turn, each taking what
 * the previous left, then finishes with a scalar loop using FloatUtil.ConvertToNormalizedByte.
 * Every vector step converts four float vectors to int lanes with
 * VectorUtil.ConvertFloatToNormalizedByteInInt32 and packs them into one byte vector by narrowing
 * twice.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class FloatToNormalizedByte
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<byte> output,
            RegionPtr<float> input)
        {
            Operator.Invoke<
                Impl,
                float,
                byte>(
                    output,
                    input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<byte> output,
            ExtentPtr<float> input)
        {
            Operator.Invoke<
                Impl,
                float,
                byte>(
                    output,
                    input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<byte> output,
            ReadOnlySpan<float> input)
        {
            Operator.Invoke<
                Impl,
                float,
                byte>(
                    output,
                    input);
        }

        private readonly unsafe struct Impl : IUnaryOperator<
            Impl,
            float,
            byte>
        {
            public static void Invoke(
                byte* pOutput,
                float* pInput,
                int length)
            {
                if (Vector512.IsHardwareAccelerated)
                {
                    // Four 16-float vectors make 64 bytes, one full Vector512<byte>. With length
                    // 100 and all widths accelerated, this loop takes 64, the 32-wide loop takes
                    // 32, the 16-wide loop takes none and the scalar loop takes the last 4.
                    while (length >= 64)
                    {
                        // These loads are unaligned, so pInput needs no particular alignment.
                        Vector512<float> vf0 = Vector512.Load(pInput + 0);
                        Vector512<float> vf1 = Vector512.Load(pInput + 16);
                        Vector512<float> vf2 = Vector512.Load(pInput + 32);
                        Vector512<float> vf3 = Vector512.Load(pInput + 48);
                        Vector512<int> vi0 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf0);
                        Vector512<int> vi1 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf1);
                        Vector512<int> vi2 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf2);
                        Vector512<int> vi3 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf3);
                        // Reinterprets the int lanes as uint without changing bits, so the two
                        // narrowing steps go uint to ushort to byte; the signed overloads would
                        // end in sbyte.
                        Vector512<uint> vu0 = vi0.AsUInt32();
                        Vector512<uint> vu1 = vi1.AsUInt32();
                        Vector512<uint> vu2 = vi2.AsUInt32();
                        Vector512<uint> vu3 = vi3.AsUInt32();
                        // Narrow keeps the low half of each lane without saturating and places the
                        // first argument's lanes before the second's. The byte order therefore
                        // matches the input order, and each byte is the low 8 bits of the
                        // converted int.
                        Vector512<ushort> v0 = Vector512.Narrow(vu0, vu1);
                        Vector512<ushort> v1 = Vector512.Narrow(vu2, vu3);
                        Vector512<byte> v = Vector512.Narrow(v0, v1);
                        // Stores all 64 bytes at once; pOutput and pInput then advance by the same
                        // count because each float yields one byte.
                        Vector512.Store(v, pOutput);
                        pOutput += 64;
                        pInput += 64;
                        length -= 64;
                    }
                }

                if (Vector256.IsHardwareAccelerated)
                {
                    // Same packing at 256 bits: four 8-float vectors give 32 bytes per pass.
                    while (length >= 32)
                    {
                        Vector256<float> vf0 = Vector256.Load(pInput + 0);
                        Vector256<float> vf1 = Vector256.Load(pInput + 8);
                        Vector256<float> vf2 = Vector256.Load(pInput + 16);
                        Vector256<float> vf3 = Vector256.Load(pInput + 24);
                        Vector256<int> vi0 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf0);
                        Vector256<int> vi1 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf1);
                        Vector256<int> vi2 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf2);
                        Vector256<int> vi3 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf3);
                        Vector256<uint> vu0 = vi0.AsUInt32();
                        Vector256<uint> vu1 = vi1.AsUInt32();
                        Vector256<uint> vu2 = vi2.AsUInt32();
                        Vector256<uint> vu3 = vi3.AsUInt32();
                        Vector256<ushort> v0 = Vector256.Narrow(vu0, vu1);
                        Vector256<ushort> v1 = Vector256.Narrow(vu2, vu3);
                        Vector256<byte> v = Vector256.Narrow(v0, v1);
                        Vector256.Store(v, pOutput);
                        pOutput += 32;
                        pInput += 32;
                        length -= 32;
                    }
                }

                // The 16-element Vector128 loop has no acceleration check and runs on every path.
                while (length >= 16)
                {
                    Vector128<float> vf0 = Vector128.Load(pInput + 0);
                    Vector128<float> vf1 = Vector128.Load(pInput + 4);
                    Vector128<float> vf2 = Vector128.Load(pInput + 8);
                    Vector128<float> vf3 = Vector128.Load(pInput + 12);
                    Vector128<int> vi0 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf0);
                    Vector128<int> vi1 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf1);
                    Vector128<int> vi2 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf2);
                    Vector128<int> vi3 = VectorUtil.ConvertFloatToNormalizedByteInInt32(vf3);
                    Vector128<uint> vu0 = vi0.AsUInt32();
                    Vector128<uint> vu1 = vi1.AsUInt32();
                    Vector128<uint> vu2 = vi2.AsUInt32();
                    Vector128<uint> vu3 = vi3.AsUInt32();
                    Vector128<ushort> v0 = Vector128.Narrow(vu0, vu1);
                    Vector128<ushort> v1 = Vector128.Narrow(vu2, vu3);
                    Vector128<byte> v = Vector128.Narrow(v0, v1);
                    Vector128.Store(v, pOutput);
                    pOutput += 16;
                    pInput += 16;
                    length -= 16;
                }

                // Scalar tail for the fewer than 16 left, or for the whole run when length is
                // below 16; a length of 0 writes nothing.
                while (length > 0)
                {
                    byte b = FloatUtil.ConvertToNormalizedByte(*pInput);
                    *pOutput = b;
                    ++pOutput;
                    ++pInput;
                    --length;
                }
            }
        }
    }
}
