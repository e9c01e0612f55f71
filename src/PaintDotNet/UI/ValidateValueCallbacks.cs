using PaintDotNet.Rendering;

namespace PaintDotNet.UI;

/// <summary>
/// The value checks that the UI properties register with their dependency property: each one
/// takes the boxed value and says whether the property may hold it. A value of another type is
/// refused. "Positive" admits zero, as a size or a length of zero is valid.
/// </summary>
internal static class ValidateValueCallbacks
{
    public static bool DoubleIsFinite(object value)
    {
        return value is double d && double.IsFinite(d);
    }

    /// <summary>
    /// NaN stands for "not set" (for example an automatic width); otherwise the value is a finite
    /// length of zero or more.
    /// </summary>
    public static bool DoubleIsNaNOrPositiveFinite(object value)
    {
        return value is double d && (double.IsNaN(d) || (d >= 0 && double.IsFinite(d)));
    }

    /// <summary>
    /// As <see cref="DoubleIsNaNOrPositiveFinite"/>, and positive infinity too (no upper limit, for
    /// example a maximum width).
    /// </summary>
    public static bool DoubleIsNaNOrPositiveInfinityOrPositiveFinite(object value)
    {
        return value is double d && (double.IsNaN(d) || d >= 0);
    }

    public static bool Point2DoubleIsFinite(object value)
    {
        return value is Point2Double p && double.IsFinite(p.X) && double.IsFinite(p.Y);
    }

    public static bool Vector2DoubleIsFinite(object value)
    {
        return value is Vector2Double v && double.IsFinite(v.X) && double.IsFinite(v.Y);
    }
}
