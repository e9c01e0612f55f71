/*
 * Widens a float buffer to double, element by element, through Operator.Invoke with Impl as the
 * per-run operator. Impl walks the run with the widest vector path the hardware offers, then
 * narrower ones, then a scalar loop, each stage consuming whatever the previous one left. Every
 * float is exactly representable as a double, so all paths give the same values.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class FloatToDouble
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<double> output,
            RegionPtr<float> input)
        {
            Operator.Invoke<
                Impl,
                float,
                double>(
                    output,
                    input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<double> output,
            ExtentPtr<float> input)
        {
            Operator.Invoke<
                Impl,
                float,
                double>(
                    output,
                    input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<double> output,
            ReadOnlySpan<float> input)
        {
            Operator.Invoke<
                Impl,
                float,
                double>(
                    output,
                    input);
        }

        private readonly unsafe struct Impl : IUnaryOperator<
            Impl,
            float,
            double>
        {
            public static void Invoke(
                double* pOutput,
                float* pInput,
                int length)
            {
                // Converts sixteen floats per pass, widened into two 8-double halves. With length
                // 29 and every path available, this takes 16, the 8-wide step takes 8, the 4-wide
                // step takes 4 and the scalar loop takes the last 1.
                if (Vector512.IsHardwareAccelerated)
                {
                    while (length >= 16)
                    {
                        Vector512<float> vf = Vector512.Load(pInput);
                        (Vector512<double> vdLow, Vector512<double> vdHigh) = Vector512.Widen(vf);
                        Vector512.Store(vdLow, pOutput);
                        Vector512.Store(vdHigh, pOutput + 8);
                        pInput += 16;
                        pOutput += 16;
                        length -= 16;
                    }
                }

                // Converts 8 floats to one 512-bit double vector in a single instruction. When the
                // 16-wide loop ran, fewer than 16 remain and this runs at most once; otherwise it
                // carries the whole bulk.
                if (Avx512F.IsSupported)
                {
                    while (length >= 8)
                    {
                        Vector256<float> vf = Avx.LoadVector256(pInput);
                        Vector512<double> vd = Avx512F.ConvertToVector512Double(vf);
                        Avx512F.Store(pOutput, vd);
                        pInput += 8;
                        pOutput += 8;
                        length -= 8;
                    }
                }
                else if (Vector256.IsHardwareAccelerated)
                {
                    // Without AVX-512, Vector256.Widen splits 8 floats into two 4-double halves
                    // stored back to back.
                    while (length >= 8)
                    {
                        Vector256<float> vf = Vector256.Load(pInput);
                        (Vector256<double> vdLow, Vector256<double> vdHigh) = Vector256.Widen(vf);
                        Vector256.Store(vdLow, pOutput);
                        Vector256.Store(vdHigh, pOutput + 4);
                        pInput += 8;
                        pOutput += 8;
                        length -= 8;
                    }
                }

                // Does the same 4-float step either as one AVX conversion into a 256-bit double
                // vector or, in the else branch, as a Vector128 widen into two 2-double halves.
                if (Avx.IsSupported)
                {
                    while (length >= 4)
                    {
                        Vector128<float> vf = Sse.LoadVector128(pInput);
                        Vector256<double> vd = Avx.ConvertToVector256Double(vf);
                        Avx.Store(pOutput, vd);
                        pInput += 4;
                        pOutput += 4;
                        length -= 4;
                    }
                }
                else
                {
                    while (length >= 4)
                    {
                        Vector128<float> vf = Vector128.Load(pInput);
                        (Vector128<double> vdLow, Vector128<double> vdHigh) = Vector128.Widen(vf);
                        Vector128.Store(vdLow, pOutput);
                        Vector128.Store(vdHigh, pOutput + 2);
                        pInput += 4;
                        pOutput += 4;
                        length -= 4;
                    }
                }

                // Scalar tail for the fewer than 4 left, or for the whole run when length is below
                // 4; a length of 0 writes nothing.
                while (length > 0)
                {
                    *pOutput = *pInput;
                    ++pOutput;
                    ++pInput;
                    --length;
                }
            }
        }
    }
}
