/*
 * Narrows four-float pixels to three-float ones by keeping X, Y and Z and dropping the fourth
 * lane. The three public overloads forward region, extent or span buffers to Operator.Invoke with
 * the private Impl, whose pointer loop converts one pixel per pass.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Numerics;

internal static partial class Operators
{
    public static class Xyza128FloatToXyz96Float
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            RegionPtr<Vector3> output,
            RegionPtr<Vector4> input)
        {
            Operator.Invoke<Impl, Vector4, Vector3>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            ExtentPtr<Vector3> output,
            ExtentPtr<Vector4> input)
        {
            Operator.Invoke<Impl, Vector4, Vector3>(output, input);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Invoke(
            Span<Vector3> output,
            ReadOnlySpan<Vector4> input)
        {
            Operator.Invoke<Impl, Vector4, Vector3>(output, input);
        }

        private readonly struct Impl : IUnaryOperator<Impl, Vector4, Vector3>
        {
            public static unsafe void Invoke(
                Vector3* pOutput,
                Vector4* pInput,
                int length)
            {
                // A zero or negative length skips the loop. Each pass reads 16 bytes and writes
                // 12, so (0.2, 0.4, 0.6, 1) becomes (0.2, 0.4, 0.6).
                while (length > 0)
                {
                    *pOutput = Vector.AsVector3(*pInput);

                    ++pOutput;
                    ++pInput;
                    --length;
                }
            }
        }
    }
}
