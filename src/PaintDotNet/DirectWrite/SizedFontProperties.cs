/*
 * Pairs a FontProperties value with a positive DipSize in readonly fields. The font members
 * forward to the wrapped properties. Equality and hashing combine both parts, and the implicit
 * conversion to FontProperties drops the size.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.DirectWrite
{
    public sealed class SizedFontProperties
        : IEquatable<SizedFontProperties>
    {
        private readonly FontProperties fontProperties;
        private readonly float dipSize;

        public string DisplayName => this.fontProperties.DisplayName;
        public string FontFamilyName => this.fontProperties.FontFamilyName;
        public FontWeight Weight => this.fontProperties.Weight;
        public FontStretch Stretch => this.fontProperties.Stretch;
        public FontStyle Style => this.fontProperties.Style;
        public TextDecorations Decorations => this.fontProperties.Decorations;
        public float DipSize => this.dipSize;

        public SizedFontProperties(FontProperties fontProperties, float dipSize)
        {
            // The size is validated as positive before any field is set.
            Validate.IsPositive(dipSize, nameof(dipSize));
            this.fontProperties = fontProperties;
            this.dipSize = dipSize;
        }

        public override bool Equals(object? obj)
        {
            return obj is not null && obj is SizedFontProperties other && Equals(other);
        }

        public bool Equals(SizedFontProperties? other)
        {
            // Both parts must match. Sizes compare with float.Equals, so 12 and 12.5 with the same
            // font are different values, and GetHashCode combines the same two parts.
            return other is not null && this.fontProperties.Equals(other.fontProperties) && this.dipSize.Equals(other.dipSize);
        }

        public static bool operator ==(SizedFontProperties a, SizedFontProperties b) => EquatableUtil.OperatorEquals(a, b);
        public static bool operator !=(SizedFontProperties a, SizedFontProperties b) => !(a == b);

        public static implicit operator FontProperties(SizedFontProperties instance)
        {
            // Converting a null instance is rejected by validation rather than producing null.
            Validate.IsNotNull(instance, nameof(instance));
            return instance.fontProperties;
        }

        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                this.fontProperties.GetHashCode(),
                this.dipSize.GetHashCode());
        }
    }
}
