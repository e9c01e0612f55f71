/*
 * Wraps a string so that equality, hashing and ordering all use the invariant culture ignoring
 * case, so "Layer" and "LAYER" are equal, hash alike and sort together. Plain strings convert in
 * implicitly; getting the string back takes an explicit cast.
 */
using System;

namespace PaintDotNet
{
    readonly struct StringInvariantIgnoreCase
        : IEquatable<StringInvariantIgnoreCase>,
          IComparable<StringInvariantIgnoreCase>
    {
        private readonly string value;

        public StringInvariantIgnoreCase(string value)
        {
            this.value = value;
        }

        public override bool Equals(object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public bool Equals(StringInvariantIgnoreCase other)
        {
            return StringComparer.InvariantCultureIgnoreCase.Equals(this.value, other.value);
        }

        public override int GetHashCode()
        {
            // Hashing uses the same comparer as Equals so case variants land in one bucket; a null
            // value, as in a default instance, hashes to 0.
            return this.value is null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.value);
        }

        public int CompareTo(StringInvariantIgnoreCase other)
        {
            return StringComparer.InvariantCultureIgnoreCase.Compare(this.value, other.value);
        }

        public static explicit operator string(StringInvariantIgnoreCase value)
        {
            return value.value;
        }

        public static implicit operator StringInvariantIgnoreCase(string value)
        {
            return new StringInvariantIgnoreCase(value);
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
