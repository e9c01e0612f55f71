using System;

namespace PaintDotNet;

/// <summary>
/// Helpers for comparisons made of several keys: each key's result decides unless it is 0 (equal),
/// in which case the next key decides.
/// </summary>
internal static class ComparableUtil
{
    /// <summary>
    /// A comparison result as a nullable: null where the two were equal, so that
    /// <c>a.AsNullable() ?? b</c> gives the first result that is not equal.
    /// </summary>
    public static int? AsNullable(this int comparison)
    {
        return comparison == 0 ? null : comparison;
    }

    /// <summary>
    /// The first comparison unless it found the two equal, else the second.
    /// </summary>
    public static int CombineComparison(int first, int second)
    {
        return first != 0 ? first : second;
    }

    /// <summary>
    /// <see cref="IComparable.CompareTo(object?)"/> for a type that compares with its own kind: every
    /// value is greater than null, and an object of another type cannot be compared.
    /// </summary>
    public static int CompareTo<T>(T self, object? obj)
        where T : IComparable<T>
    {
        if (obj is null)
        {
            return 1;
        }

        if (obj is T other)
        {
            return self.CompareTo(other);
        }

        throw new ArgumentException($"Object must be of type {typeof(T).FullName}", nameof(obj));
    }
}
