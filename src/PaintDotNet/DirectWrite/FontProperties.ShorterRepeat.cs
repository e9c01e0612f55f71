/*
 * Describes a chosen font by its display name, DirectWrite family name, weight, stretch, style and
 * decorations; the values are set only in the constructor. Equality compares both names
 * case-insensitively through the factory's font name comparer and compares the other values
 * exactly. The hash code uses the same comparer, so instances that compare equal also hash alike.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.DirectWrite
{
    internal sealed class FontProperties
        : IEquatable<FontProperties>
    {
        private string displayName;
        private string dwFontFamilyName;
        private FontWeight weight;
        private FontStretch stretch;
        private FontStyle style;
        private TextDecorations decorations;

        public string DisplayName => this.displayName;
        public string FontFamilyName => this.dwFontFamilyName;
        public FontWeight Weight => this.weight;
        public FontStretch Stretch => this.stretch;
        public FontStyle Style => this.style;
        public TextDecorations Decorations => this.decorations;

        public FontProperties(
            string displayName,
            string dwFontFamilyName,
            FontWeight weight,
            FontStretch stretch,
            FontStyle style,
            TextDecorations decorations)
        {
            // Null names are rejected here, before any field is assigned.
            Validate.Begin()
                .IsNotNull(displayName, nameof(displayName))
                .IsNotNull(dwFontFamilyName, nameof(dwFontFamilyName))
                .Check();

            this.displayName = displayName;
            this.dwFontFamilyName = dwFontFamilyName;
            this.weight = weight;
            this.stretch = stretch;
            this.style = style;
            this.decorations = decorations;
        }

        public override bool Equals(object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public bool Equals(FontProperties? other)
        {
            // For example, "Segoe UI" and "segoe ui" with the same weight, stretch, style and
            // decorations compare equal.
            return
                DirectWriteFactory.FontNameComparer.Equals(displayName, other.displayName) &&
                DirectWriteFactory.FontNameComparer.Equals(dwFontFamilyName, other.dwFontFamilyName) &&
                weight == other.weight &&
                stretch == other.stretch &&
                style == other.style &&
                decorations == other.decorations;
        }

        /// <summary>
        /// The == operator delegates to the shared helper and != is its negation, so the two
        /// operators always agree.
        /// </summary>
        public static bool operator ==(FontProperties a, FontProperties b) => EquatableUtil.OperatorEquals(a, b);
        public static bool operator !=(FontProperties a, FontProperties b) => !(a == b);

        public override int GetHashCode()
        {
            // Hashing the names through the same comparer gives case variants equal hash codes;
            // the enum values enter as their integer codes.
            return HashCodeUtil.CombineHashCodes(
                DirectWriteFactory.FontNameComparer.GetHashCode(displayName),
                DirectWriteFactory.FontNameComparer.GetHashCode(dwFontFamilyName),
                (int)weight, (int)stretch, (int)style, (int)decorations);
        }
    }
}
