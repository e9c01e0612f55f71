using System.Runtime.CompilerServices;

namespace PaintDotNet;

public static class DoubleExtensions
{
    /// <summary>False for NaN and for either infinity.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsFinite(this double value) => double.IsFinite(value);
}
