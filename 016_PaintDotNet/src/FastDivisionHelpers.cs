using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Division by a run-time divisor through a multiply and a shift ("MAS" values), for when one
/// divisor divides several numerators, as in a pixel blend that divides each channel by the same
/// alpha. The quotient is exact (the floor of n / d) for every divisor 1..65535 and every
/// numerator below 2^24, which covers sums of products of two bytes or a byte and a ushort.
/// </summary>
public static class FastDivisionHelpers
{
    /// <summary>
    /// Gets the values for dividing by <paramref name="divisor"/>. A divisor of 0 gives values
    /// whose quotient is always 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void GetMasValues(ushort divisor, out uint mul, out uint shift, out int shiftIsNegative)
    {
        if (divisor == 0)
        {
            mul = 0;
            shift = 32;
            shiftIsNegative = 0;
            return;
        }

        // With s = 31 + ceil(log2 d), mul = ceil(2^s / d) is below 2^32, and the rounding error
        // of n * mul / 2^s is below 2^-7 / d for numerators below 2^24: too small to carry the
        // fraction n / d, which is at most 1 - 1/d, past the next integer.
        int log2 = 32 - System.Numerics.BitOperations.LeadingZeroCount((uint)divisor - 1);
        int s = 31 + log2;
        ulong m = ((1UL << s) + divisor - 1) / divisor;
        mul = (uint)m;
        shift = (uint)s;
        shiftIsNegative = 0;
    }

    /// <summary>The quotient of <paramref name="value"/> by the divisor the values were made for.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint ApplyMasValues(uint value, uint mul, uint shift, int shiftIsNegative)
    {
        ulong product = (ulong)value * mul;
        return shiftIsNegative != 0
            ? (uint)(product << (int)shift)
            : (uint)(product >> (int)shift);
    }
}
