using System.Runtime.CompilerServices;

namespace PaintDotNet;

public static class DoubleExtensions
{
    /// <summary>False for NaN and for either infinity.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsFinite(this double value) => double.IsFinite(value);

    /// <summary>
    /// True when the value lies within ten times double's epsilon of zero, so rounding noise left
    /// by arithmetic on values that should cancel counts as zero.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsCloseToZero(this double value) => System.Math.Abs(value) < 10.0 * 2.220446049250313e-16;
}
