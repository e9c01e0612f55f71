using System;

namespace PaintDotNet;

/// <summary>
/// Helpers for implementing <see cref="object.Equals(object?)"/> and the == operator on top of
/// <see cref="IEquatable{T}"/>.
/// </summary>
public static class EquatableUtil
{
    /// <summary>True when <paramref name="obj"/> is a <typeparamref name="T"/> equal to <paramref name="self"/>.</summary>
    public static bool Equals<T>(in T self, object? obj)
        where T : IEquatable<T>
    {
        return obj is T other && self.Equals(other);
    }

    /// <summary>
    /// The same test with the argument's static type given as well; also callable as an extension
    /// (<c>this.Equals&lt;T, object?&gt;(obj)</c>).
    /// </summary>
    public static bool Equals<T, TOther>(this T self, TOther? obj)
        where T : IEquatable<T>
    {
        return obj is T other && self.Equals(other);
    }

    /// <summary>
    /// The == operator of a reference type: two nulls are equal, one null is not, otherwise
    /// <see cref="IEquatable{T}.Equals(T)"/> decides.
    /// </summary>
    public static bool OperatorEquals<T>(T? a, T? b)
        where T : class, IEquatable<T>
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }

        if (a is null || b is null)
        {
            return false;
        }

        return a.Equals(b);
    }
}
