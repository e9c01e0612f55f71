namespace PaintDotNet;

/// <summary>
/// Helpers for doubles; here, the shared boxes of the values that properties hold most often.
/// </summary>
internal static partial class DoubleUtil
{
    private static readonly object boxedZero = 0.0;
    private static readonly object boxedHalf = 0.5;
    private static readonly object boxedOne = 1.0;
    private static readonly object boxedNaN = double.NaN;

    /// <summary>
    /// 0, 0.5, 1 and NaN come from shared boxes (0 is positive zero only: -0.0 keeps its sign in
    /// a box of its own); any other value is boxed anew.
    /// </summary>
    public static object GetBoxed(double value)
    {
        if (double.IsNaN(value))
        {
            return boxedNaN;
        }

        if (value == 0.0 && !double.IsNegative(value))
        {
            return boxedZero;
        }

        return value switch
        {
            0.5 => boxedHalf,
            1.0 => boxedOne,
            _ => value
        };
    }
}
