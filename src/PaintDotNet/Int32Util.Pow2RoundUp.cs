using System;
using System.Numerics;

namespace PaintDotNet;

internal static partial class Int32Util
{
    /// <summary>
    /// The smallest power of two &gt;= <paramref name="value"/>: 1 for 1, 512 for 300, 1024 for 1024.
    /// </summary>
    public static int Pow2RoundUp(int value)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(value);
        return (int)BitOperations.RoundUpToPowerOf2((uint)value);
    }
}
