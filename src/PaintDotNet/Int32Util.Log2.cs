using System;
using System.Numerics;

namespace PaintDotNet;

/// <summary>
/// Base-2 logarithms of 32-bit integers, for sizing tiles, buffers and mip levels.
/// </summary>
internal static partial class Int32Util
{
    /// <summary>
    /// The smallest n with 2^n &gt;= <paramref name="value"/>: 0 for 1, 10 for 1000, 10 for 1024.
    /// </summary>
    public static int Log2RoundUp(int value)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(value);
        return value == 1 ? 0 : 32 - BitOperations.LeadingZeroCount((uint)(value - 1));
    }
}
