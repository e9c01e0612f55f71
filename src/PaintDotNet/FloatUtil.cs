/*
 * Collects float helpers for rounding, clamping, range tests, interpolation, integer checks and
 * bulk widening of floats to doubles. SafeClamp and SafeIsClamped order their two bounds before
 * passing them to Math.Clamp or IsClamped, so callers may give the bounds in either order. The
 * span overload of ConvertToDoubles pins its spans and hands raw pointers to the pointer overload.
 * That overload converts with the widest path the CPU offers (AVX, then Vector<T>) and finishes
 * leftover elements with scalar loops.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet
{
    public static partial class FloatUtil
    {
        /// <summary>
        /// Performs rounding away from zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static float FastRoundAwayFromZero(float x)
        {
            // Positive values add one half in double precision, because 0.5 is a double literal,
            // and then floor: 2.5 gives floor(3.0) = 3 and 2.4 gives 2.
            if (x > 0)
            {
                return (float)Math.Floor(x + 0.5);
            }
            else if (x < -0)
            {
                // Negative values mirror this with ceiling: -2.5 gives ceiling(-3.0) = -3.
                return (float)Math.Ceiling(x - 0.5);
            }
            else
            {
                // Zero, negative zero and NaN reach this branch, since any comparison with NaN is
                // false, and each comes back unchanged.
                return x;
            }
        }

        /// <summary>
        /// Marked as an error, so any call fails to compile; the body only forwards to Math.Clamp.
        /// </summary>
        [Obsolete("Use Math.Clamp() instead", true)]
        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }

        public static float SafeClamp(float value, float constraint1, float constraint2)
        {
            // Ordering the bounds first means SafeClamp(5, 10, 0) clamps to [0, 10] and returns 5,
            // where Math.Clamp would throw for a min greater than max.
            return Math.Clamp(value, Math.Min(constraint1, constraint2), Math.Max(constraint1, constraint2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsClamped(float value, float min, float max)
        {
            if (min > max)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException("min", "min must be less than or equal to max");
            }

            // Both bounds are inclusive, and a NaN value fails both comparisons and gives false.
            return value >= min && value <= max;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool SafeIsClamped(float value, float extreme1, float extreme2)
        {
            float min = MathF.Min(extreme1, extreme2);
            float max = MathF.Max(extreme1, extreme2);

            // The bounds are already ordered here, so the min > max check in IsClamped does not
            // throw for swapped arguments.
            return IsClamped(value, min, max);
        }

        public static byte ClampToByte(float value)
        {
            // The cast truncates the clamped value toward zero, so 200.7 gives 200 and -3 gives 0.
            return (byte)Math.Clamp(value, 0, 255);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Lerp(float from, float to, float frac)
        {
            // A frac of 0 gives from and a frac of 1 gives to, up to rounding; values outside [0,
            // 1] extrapolate, e.g. Lerp(10, 20, 0.25) = 12.5 and Lerp(10, 20, 2) = 30.
            return from + frac * (to - from);
        }

        /// <summary>
        /// Determines if a float is an integer.
        /// </summary>
        /// <param name="x">A finite number.</param>
        /// <returns>
        /// true if <paramref name="x"/> is an integer, false otherwise.
        /// </returns>
        /// <remarks>
        /// Will always return false if <paramref name="x"/> is not a <em>finite</em> number. IsFinite is checked with this.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsInteger(float x)
        {
            // Floor and ceiling agree only when x has no fractional part: 3.0 gives 3 and 3, while
            // 3.5 gives 3 and 4.
            return x.IsFinite() && MathF.Floor(x) == MathF.Ceiling(x);
        }

        internal static unsafe void ConvertToDoubles(ReadOnlySpan<float> inputSpan, Span<double> outputSpan)
        {
            // Output may be longer than input; only the first inputSpan.Length doubles are
            // written.
            if (outputSpan.Length < inputSpan.Length)
            {
                throw new ArgumentException();
            }

            // Pinning both spans keeps their memory from moving while the pointer overload reads
            // and writes it.
            fixed (float* pInputArray = &inputSpan.GetPinnableReference())
            {
                fixed (double* pOutputArray = &outputSpan.GetPinnableReference())
                {
                    ConvertToDoubles(pInputArray, inputSpan.Length, pOutputArray);
                }
            }
        }

        /// <summary>
        /// The caller must supply inputLength readable floats and as many writable doubles, because
        /// this overload checks no lengths.
        /// </summary>
        internal static unsafe void ConvertToDoubles(float* pInputArray, int inputLength, double* pOutputArray)
        {
            int length = inputLength;
            double* pDoubleElement = pOutputArray;
            float* pFloatElement = pInputArray;

            if (Avx.IsSupported)
            {
                // Each pass loads eight groups of four floats (128 bits each) and stores each
                // group as four doubles (256 bits), 32 elements per pass. With 45 elements, one
                // pass leaves 13, the next loop converts 12, and the final scalar loop handles the
                // last one.
                while (length >= 8 * 4)
                {
                    Avx.Store(pDoubleElement, Avx.ConvertToVector256Double(Sse.LoadVector128(pFloatElement)));
                    Avx.Store(pDoubleElement + 4, Avx.ConvertToVector256Double(Sse.LoadVector128(pFloatElement + 4)));
                    Avx.Store(pDoubleElement + 8, Avx.ConvertToVector256Double(Sse.LoadVector128(pFloatElement + 8)));
                    Avx.Store(pDoubleElement + 12, Avx.ConvertToVector256Double(Sse.LoadVector128(pFloatElement + 12)));
                    Avx.Store(pDoubleElement + 16, Avx.ConvertToVector256Double(Sse.LoadVector128(pFloatElement + 16)));
                    Avx.Store(pDoubleElement + 20, Avx.ConvertToVector256Double(Sse.LoadVector128(pFloatElement + 20)));
                    Avx.Store(pDoubleElement + 24, Avx.ConvertToVector256Double(Sse.LoadVector128(pFloatElement + 24)));
                    Avx.Store(pDoubleElement + 28, Avx.ConvertToVector256Double(Sse.LoadVector128(pFloatElement + 28)));
                    pFloatElement += 8 * 4;
                    pDoubleElement += 8 * 4;
                    length -= 8 * 4;
                }

                while (length >= 4)
                {
                    Avx.Store(pDoubleElement, Avx.ConvertToVector256Double(Sse.LoadVector128(pFloatElement)));
                    pFloatElement += 4;
                    pDoubleElement += 4;
                    length -= 4;
                }
            }
            else if (Vector.IsHardwareAccelerated)
            {
                // A Vector<float> holds twice as many lanes as a Vector<double>, so each Widen
                // consumes one float vector and fills two double vectors; with 256-bit vectors (4
                // doubles) the unrolled loop moves 32 elements per pass and the single loop 8.
                int vectorDoubleCountMulEight = Vector<double>.Count * 8;
                int vectorDoubleCountMulTwo = Vector<double>.Count * 2;

                while (length >= vectorDoubleCountMulEight)
                {
                    Vector.Widen(*(Vector<float>*)pFloatElement, out *(Vector<double>*)pDoubleElement, out *((Vector<double>*)pDoubleElement + 1));
                    Vector.Widen(*((Vector<float>*)pFloatElement + 1), out *((Vector<double>*)pDoubleElement + 2), out *((Vector<double>*)pDoubleElement + 3));
                    Vector.Widen(*((Vector<float>*)pFloatElement + 2), out *((Vector<double>*)pDoubleElement + 4), out *((Vector<double>*)pDoubleElement + 5));
                    Vector.Widen(*((Vector<float>*)pFloatElement + 3), out *((Vector<double>*)pDoubleElement + 6), out *((Vector<double>*)pDoubleElement + 7));
                    pFloatElement += Vector<double>.Count * 8;
                    pDoubleElement += Vector<double>.Count * 8;
                    length -= Vector<double>.Count * 8;
                }

                while (length >= vectorDoubleCountMulTwo)
                {
                    Vector.Widen(*(Vector<float>*)pFloatElement, out *(Vector<double>*)pDoubleElement, out *((Vector<double>*)pDoubleElement + 1));
                    pFloatElement += Vector<double>.Count * 2;
                    pDoubleElement += Vector<double>.Count * 2;
                    length -= Vector<double>.Count * 2;
                }
            }

            // The scalar loops finish whatever the vector paths left, or the whole input when
            // neither path is available; assigning a float to a double widens it exactly.
            while (length >= 4)
            {
                *pDoubleElement = *pFloatElement;
                *(pDoubleElement + 1) = *(pFloatElement + 1);
                *(pDoubleElement + 2) = *(pFloatElement + 2);
                *(pDoubleElement + 3) = *(pFloatElement + 3);
                pFloatElement += 4;
                pDoubleElement += 4;
                length -= 4;
            }

            while (length > 0)
            {
                *pDoubleElement = *pFloatElement;
                ++pFloatElement;
                ++pDoubleElement;
                --length;
            }
        }
    }
}
