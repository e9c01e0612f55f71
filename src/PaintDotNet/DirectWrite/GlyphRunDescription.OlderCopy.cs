/*
 * Describes the source text behind a glyph run: its locale, the text, a cluster map with one entry
 * per text character, and the starting text position. The constructor enforces the one-to-one
 * length rule before storing anything. Equality compares all four fields.
 */
using System;
using System.Globalization;
using PaintDotNet;
using PaintDotNet.Rendering;
namespace PaintDotNet.DirectWrite
{
    public struct GlyphRunDescription
        : IEquatable<GlyphRunDescription>
    {
        private CultureInfo locale;
        private string text;
        /// <summary>
        /// Must hold exactly text.Length entries, because the constructor rejects any other length.
        /// </summary>
        private ushort[] clusterMap;
        private int textPosition;

        public CultureInfo Locale { get { return locale; } }
        public string Text { get { return text; } }
        public ushort[] ClusterMap { get { return clusterMap; } }
        public int TextPosition { get { return textPosition; } }

        public GlyphRunDescription(
            CultureInfo locale,
            string text,
            ushort[] clusterMap,
            int textPosition)
        {
            // For example, text "abc" with a three-entry map is accepted, while a two-entry map
            // throws ArgumentException; a null text or map throws NullReferenceException here
            // instead.
            if (text.Length != clusterMap.Length)
            {
                throw new ArgumentException("text.Length must equal clusterMap.Length");
            }

            this.locale = locale;
            this.text = text;
            this.clusterMap = clusterMap;
            this.textPosition = textPosition;
        }

        public bool Equals(GlyphRunDescription other)
        {
            // CultureInfo does not overload ==, so locales match only when both fields hold the
            // same instance or both are null; text uses ordinal string equality.
            return this.locale == other.locale &&
                this.text == other.text &&
                ArrayUtil.Equals(this.clusterMap, other.clusterMap) &&
                this.textPosition == other.textPosition;
        }

        public override bool Equals(object obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator == (GlyphRunDescription a, GlyphRunDescription b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(GlyphRunDescription a, GlyphRunDescription b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                this.locale.GetHashCode(),
                this.text.GetHashCode(),
                HashCodeUtil.CreateHashCode(this.clusterMap),
                this.textPosition.GetHashCode());
        }
    }
}
