/*
 * Immutable name/value pair in which the name is compared and hashed without regard to case, while
 * the value must match exactly.
 */
using PaintDotNet.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging
{
    internal readonly struct CustomPropertyItem : IEquatable<CustomPropertyItem>
    {
        public CustomPropertyItem(string name, string value)
        {
            Validate.Begin()
                .IsNotNull(name, nameof(name))
                .IsNotNull(value, nameof(value))
                .Check();

            Name = name;
            Value = value;
        }

        public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        public bool Equals(CustomPropertyItem other)
        {
            // Names are compared with ordinal case-insensitive rules, and values with exact
            // ordinal equality, so ("Author", "x") equals ("author", "x") but not ("Author", "X").
            return Name.Equals(other.Name, StringComparison.OrdinalIgnoreCase)
                && this.Value == other.Value;
        }

        public override int GetHashCode()
        {
            // The name is hashed with the same case-insensitive comparer that Equals uses, so
            // items that compare equal also produce equal hash codes.
            return HashCode.Combine(StringComparer.OrdinalIgnoreCase.GetHashCode(Name), Value.GetHashCode());
        }

        public static bool operator ==(CustomPropertyItem left, CustomPropertyItem right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CustomPropertyItem left, CustomPropertyItem right)
        {
            return !left.Equals(right);
        }

        public string Name { get; }
        public string Value { get; }
    }
}
