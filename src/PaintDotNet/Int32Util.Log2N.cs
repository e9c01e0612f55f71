using System;
using System.Numerics;

namespace PaintDotNet;

internal static partial class Int32Util
{
    /// <summary>
    /// The largest n with 2^n &lt;= <paramref name="value"/>: 0 for 1, 9 for 1000, 10 for 1024.
    /// </summary>
    public static int Log2(int value)
    {
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(value);
        return BitOperations.Log2((uint)value);
    }

    /// <summary>
    /// <paramref name="value"/> divided by 2^<paramref name="divisorLog2"/>, rounded up: the
    /// number of tiles of that edge that cover the value (1000 and 8 give 4).
    /// </summary>
    public static int DivLog2RoundUp(int value, int divisorLog2)
    {
        return (int)((value + (1L << divisorLog2) - 1) >> divisorLog2);
    }

    /// <summary>
    /// The largest multiple of 2^<paramref name="log2N"/> that is not above
    /// <paramref name="value"/> (1000 and 8 give 768; -1 and 8 give -256).
    /// </summary>
    public static int RoundDownLog2N(int value, int log2N)
    {
        return value & ~((1 << log2N) - 1);
    }

    /// <summary>
    /// The smallest multiple of 2^<paramref name="log2N"/> that is not below
    /// <paramref name="value"/> (1000 and 8 give 1024; 768 and 8 give 768).
    /// </summary>
    public static int RoundUpLog2N(int value, int log2N)
    {
        int mask = (1 << log2N) - 1;
        return (int)(((long)value + mask) & ~mask);
    }
}
