using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Helpers for 16-bit unsigned integers: normalized values (0 to 65535 standing for 0 to 1) and
/// the quick divisions of 8-bit blending, where a product of two bytes is brought back to a byte.
/// </summary>
public static class UInt16Util
{
    /// <summary>0 gives 0, 65535 gives 1.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float ConvertNormalizedToFloat(ushort value) => value * (1.0f / ushort.MaxValue);

    /// <summary>
    /// <paramref name="value"/> / 255, rounded down, without a division: exact for every 16-bit
    /// value (x * 32897 &gt;&gt; 23 equals x / 255 for 0 &lt;= x &lt;= 65535).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int FastDivideBy255(ushort value) => (int)((value * 32897u) >> 23);

    /// <summary><paramref name="numerator"/> / <paramref name="denominator"/>, rounded down; the denominator must not be 0.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int FastDivideByByte(ushort numerator, byte denominator) => numerator / denominator;
}
