using System.Runtime.CompilerServices;

namespace PaintDotNet;

public static class FloatExtensions
{
    /// <summary>False for NaN and for either infinity.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsFinite(this float value) => float.IsFinite(value);
}
