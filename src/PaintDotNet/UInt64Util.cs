using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Base-2 logarithms of unsigned 64-bit sizes, for sizing pooled buffers.
/// </summary>
public static class UInt64Util
{
    /// <summary>
    /// The largest n with 2^n &lt;= <paramref name="value"/>: 1 gives 0, 100 gives 6, 128 gives 7.
    /// 0 gives 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Log2(ulong value) => value == 0 ? 0 : BitOperations.Log2(value);

    /// <summary>
    /// The smallest n with 2^n &gt;= <paramref name="value"/>: 1 gives 0, 100 gives 7, 128 gives 7.
    /// Values below 1 give 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Log2RoundUp(ulong value) =>
        value <= 1 ? 0 : 64 - BitOperations.LeadingZeroCount(value - 1);
}
