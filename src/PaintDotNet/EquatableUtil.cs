using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Helpers for implementing <see cref="object.Equals(object?)"/> and the == operator on top of
/// <see cref="IEquatable{T}"/>.
/// </summary>
public static class EquatableUtil
{
    /// <summary>True when <paramref name="obj"/> is a <typeparamref name="T"/> equal to <paramref name="self"/>.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Equals<T>(in T self, object? obj)
        where T : IEquatable<T>
    {
        return obj is T other && self.Equals(other);
    }

    /// <summary>
    /// The same test with the argument's static type given as well; also callable as an extension
    /// (<c>this.Equals&lt;T, object?&gt;(obj)</c>).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Equals<T, TOther>(this T self, TOther? obj)
        where T : IEquatable<T>
    {
        return obj is T other && self.Equals(other);
    }

    /// <summary>
    /// The == operator: two nulls are equal, one null is not, otherwise
    /// <see cref="IEquatable{T}.Equals(T)"/> decides. Serves value types too (never null).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool OperatorEquals<T>(T? a, T? b)
        where T : IEquatable<T>
    {
        if (a is null)
        {
            return b is null;
        }

        if (b is null)
        {
            return false;
        }

        return typeof(T).IsValueType
            ? a.Equals(b)
            : ReferenceEquals(a, b) || a.Equals(b);
    }

    /// <summary>
    /// Compares two blocks of memory byte for byte.
    /// </summary>
    public static unsafe bool Equals(void* pFirst, void* pSecond, nint byteCount)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(byteCount);
        if (pFirst == pSecond)
        {
            return true;
        }

        return new ReadOnlySpan<byte>(pFirst, checked((int)byteCount))
            .SequenceEqual(new ReadOnlySpan<byte>(pSecond, checked((int)byteCount)));
    }
}
