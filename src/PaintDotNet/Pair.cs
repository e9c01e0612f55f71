/*
 * An immutable, serializable pair of two values with value equality: both components are compared
 * with their type's default equality comparer, hashed together, and printed as "(first, second)";
 * the static Pair.Create lets the type arguments be inferred from the values.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet
{
    /// <summary>
    /// Two values held together. Pairs are equal when both components are equal.
    /// </summary>
    [Serializable]
    internal readonly struct Pair<TFirst, TSecond>
        : IEquatable<Pair<TFirst, TSecond>>
    {
        public TFirst First { get; }

        public TSecond Second { get; }

        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public bool Equals(Pair<TFirst, TSecond> other)
        {
            // The default comparers handle null components, so two pairs whose components are all
            // null are equal.
            return EqualityComparer<TFirst>.Default.Equals(First, other.First)
                && EqualityComparer<TSecond>.Default.Equals(Second, other.Second);
        }

        public override bool Equals(object? obj) => obj is Pair<TFirst, TSecond> other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(First, Second);

        public static bool operator ==(Pair<TFirst, TSecond> a, Pair<TFirst, TSecond> b) => a.Equals(b);

        public static bool operator !=(Pair<TFirst, TSecond> a, Pair<TFirst, TSecond> b) => !a.Equals(b);

        public override string ToString() => $"({First}, {Second})";
    }

    internal static class Pair
    {
        /// <summary>
        /// Pair.Create(1, "a") gives a Pair&lt;int, string&gt; with no type arguments written.
        /// </summary>
        public static Pair<TFirst, TSecond> Create<TFirst, TSecond>(TFirst first, TSecond second) => new Pair<TFirst, TSecond>(first, second);
    }
}
