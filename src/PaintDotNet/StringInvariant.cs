/*
 * Wraps a string so that equality, hashing and ordering all use the invariant culture with case
 * counted, which keeps its behavior identical as a dictionary or sorted-collection key on every
 * machine.
 */
using System;

namespace PaintDotNet
{
    readonly struct StringInvariant
        : IEquatable<StringInvariant>,
          IComparable<StringInvariant>
    {
        private readonly string value;

        public StringInvariant(string value)
        {
            this.value = value;
        }

        public override bool Equals(object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public bool Equals(StringInvariant other)
        {
            return StringComparer.InvariantCulture.Equals(this.value, other.value);
        }

        public override int GetHashCode()
        {
            // A default instance holds null, so null is given hash 0 here, while Equals and
            // CompareTo pass null straight to the comparer.
            return this.value is null ? 0 : StringComparer.InvariantCulture.GetHashCode(this.value);
        }

        public int CompareTo(StringInvariant other)
        {
            return StringComparer.InvariantCulture.Compare(this.value, other.value);
        }

        public static explicit operator string(StringInvariant value)
        {
            return value.value;
        }

        public static implicit operator StringInvariant(string value)
        {
            return new StringInvariant(value);
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
