using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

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

    /// <summary>
    /// The number of entries in the MAS table: three (multiplier, addend, shift) for each divisor
    /// 0 to 255, at index divisor * 3. Then (n * multiplier + addend) &gt;&gt; shift is the floor of
    /// n / divisor for every n below 2^24; divisor 0 has zeros.
    /// </summary>
    public const int MasTableLength = 256 * 3;

    private static readonly unsafe uint* masTable = CreateMasTable();

    /// <summary>
    /// The MAS table, in native memory that lives as long as the process (native kernels are handed
    /// its address).
    /// </summary>
    public static unsafe uint* MasTablePtr => masTable;

    public static unsafe ExtentPtr<uint> MasTableExtent => new ExtentPtr<uint>(masTable, MasTableLength);

    private static unsafe uint* CreateMasTable()
    {
        uint* table = (uint*)NativeMemory.AllocZeroed(MasTableLength, sizeof(uint));

        for (int divisor = 1; divisor < 256; ++divisor)
        {
            GetMasValues((ushort)divisor, out uint mul, out uint shift, out _);
            table[divisor * 3] = mul;
            table[(divisor * 3) + 1] = 0;
            table[(divisor * 3) + 2] = shift;
        }

        return table;
    }
}
