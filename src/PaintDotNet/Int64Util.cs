using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Helpers for 64-bit integers.
/// </summary>
public static class Int64Util
{
    /// <summary>The full 128-bit product, which cannot overflow.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Int128 BigMul(long a, long b) => Int128.CreateTruncating(a) * b;

    /// <summary>The value limited to the int range.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int ClampToInt32(long value) => (int)Math.Clamp(value, int.MinValue, int.MaxValue);

    /// <summary>
    /// The smallest n with 2^n &gt;= <paramref name="value"/>: 1 gives 0, 5 gives 3, 8 gives 3.
    /// Values below 1 give 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Log2RoundUp(long value) =>
        value <= 1 ? 0 : 64 - BitOperations.LeadingZeroCount((ulong)(value - 1));
}
