using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Typography
{
    /// <summary>
    /// A font family by name, within the collection that lists it. Two families are equal when
    /// they belong to the same collection and their names match without regard to case (font
    /// names are not case-sensitive), so a family that a font enumeration reports twice collapses
    /// into one entry of a set.
    /// </summary>
    public sealed class FontFamily
        : IEquatable<FontFamily>
    {
        public FontFamilyCollection Collection
        {
            get;
        }

        public string Name
        {
            get;
        }

        public FontFamily(FontFamilyCollection collection, string name)
        {
            Validate.Begin()
                .IsNotNull(collection, nameof(collection))
                .IsNotNull(name, nameof(name))
                .Check();

            this.Collection = collection;
            this.Name = name;
        }

        /// <summary>
        /// A font of this family at <paramref name="emSize"/> with the given style.
        /// </summary>
        public Font CreateFont(double emSize, FontStyleFlags styleFlags)
        {
            return new Font(this, emSize, styleFlags);
        }

        public bool Equals(FontFamily? other)
        {
            if (other is null)
            {
                return false;
            }

            return ReferenceEquals(this.Collection, other.Collection)
                && StringComparer.OrdinalIgnoreCase.Equals(this.Name, other.Name);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as FontFamily);
        }

        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                this.Collection.GetHashCode(),
                StringComparer.OrdinalIgnoreCase.GetHashCode(this.Name));
        }

        public static bool operator ==(FontFamily? left, FontFamily? right)
        {
            return left is null ? right is null : left.Equals(right);
        }

        public static bool operator !=(FontFamily? left, FontFamily? right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
