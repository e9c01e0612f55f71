/*
 * Readonly generic pair with value semantics: equality compares both items through their default
 * comparers, the hash combines both items, and the operators defer to Equals. Implicit conversions
 * to and from a ValueTuple let either form stand in for the other.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet
{
    /// <summary>
    /// A pair of values kept together as one value, such as the two tags that a render target
    /// reports for a failed drawing call.
    /// </summary>
    public readonly struct TupleStruct<T1, T2>
        : IEquatable<TupleStruct<T1, T2>>
    {
        public T1 Item1 { get; }

        public T2 Item2 { get; }

        public TupleStruct(T1 item1, T2 item2)
        {
            this.Item1 = item1;
            this.Item2 = item2;
        }

        public bool Equals(TupleStruct<T1, T2> other)
        {
            // The default comparers treat two null items as equal, so (null, 1) equals (null, 1).
            return EqualityComparer<T1>.Default.Equals(this.Item1, other.Item1)
                && EqualityComparer<T2>.Default.Equals(this.Item2, other.Item2);
        }

        /// <summary>
        /// A null or differently typed object is never equal.
        /// </summary>
        public override bool Equals(object? obj) => obj is TupleStruct<T1, T2> other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(this.Item1, this.Item2);

        public override string ToString() => $"({this.Item1}, {this.Item2})";

        public static bool operator ==(TupleStruct<T1, T2> left, TupleStruct<T1, T2> right) => left.Equals(right);

        public static bool operator !=(TupleStruct<T1, T2> left, TupleStruct<T1, T2> right) => !left.Equals(right);

        public static implicit operator TupleStruct<T1, T2>((T1, T2) tuple) => new TupleStruct<T1, T2>(tuple.Item1, tuple.Item2);

        public static implicit operator (T1, T2)(TupleStruct<T1, T2> pair) => (pair.Item1, pair.Item2);
    }
}
