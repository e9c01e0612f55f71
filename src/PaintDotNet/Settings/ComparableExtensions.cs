using System;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// Comparisons written as words, for values that only offer IComparable&lt;T&gt;.
    /// </summary>
    internal static class ComparableExtensions
    {
        public static bool IsLessThan<T>(this T value, T other)
            where T : IComparable<T>
        {
            return value.CompareTo(other) < 0;
        }

        public static bool IsGreaterThan<T>(this T value, T other)
            where T : IComparable<T>
        {
            return value.CompareTo(other) > 0;
        }
    }
}
