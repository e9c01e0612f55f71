/*
 * Holds seven integer glyph measurements as an immutable value: the constructor sets every field
 * once and the read-only properties expose them. Equality compares all seven fields, and the ==
 * and != operators go through that same comparison, so two instances built from identical
 * arguments compare equal.
 */
using System;
using PaintDotNet;
namespace PaintDotNet.DirectWrite
{
    public struct GlyphMetrics
        : IEquatable<GlyphMetrics>
    {
        /// <summary>
        /// These fields are set only in the constructor; default(GlyphMetrics) leaves all seven at
        /// zero.
        /// </summary>
        private int leftSideBearing;
        private int advanceWidth;
        private int rightSideBearing;
        private int topSideBearing;
        private int advanceHeight;
        private int bottomSideBearing;
        private int verticalOriginY;

        public int LeftSideBearing { get { return this.leftSideBearing; } }
        public int AdvanceWidth { get { return this.advanceWidth; } }
        public int RightSideBearing { get { return this.rightSideBearing; } }
        public int TopSideBearing { get { return this.topSideBearing; } }
        public int AdvanceHeight { get { return this.advanceHeight; } }
        public int BottomSideBearing { get { return this.bottomSideBearing; } }
        public int VerticalOriginY { get { return this.verticalOriginY; } }

        /// <summary>
        /// Arguments are stored exactly as given, with no range or sign check, so negative values
        /// pass through unchanged.
        /// </summary>
        public GlyphMetrics(int leftSideBearing, int advanceWidth, int rightSideBearing, int topSideBearing, int advanceHeight, int bottomSideBearing, int verticalOriginY)
        {
            this.leftSideBearing = leftSideBearing;
            this.advanceWidth = advanceWidth;
            this.rightSideBearing = rightSideBearing;
            this.topSideBearing = topSideBearing;
            this.advanceHeight = advanceHeight;
            this.bottomSideBearing = bottomSideBearing;
            this.verticalOriginY = verticalOriginY;
        }

        public bool Equals(GlyphMetrics other)
        {
            // Plain integer comparison of each field, stopping at the first mismatch; for example,
            // two values that differ only in VerticalOriginY check all six earlier fields before
            // returning false.
            return this.leftSideBearing == other.leftSideBearing &&
                this.advanceWidth == other.advanceWidth &&
                this.rightSideBearing == other.rightSideBearing &&
                this.topSideBearing == other.topSideBearing &&
                this.advanceHeight == other.advanceHeight &&
                this.bottomSideBearing == other.bottomSideBearing &&
                this.verticalOriginY == other.verticalOriginY;
        }

        public override bool Equals(object obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator == (GlyphMetrics a, GlyphMetrics b)
        {
            // This calls the strongly typed Equals(GlyphMetrics) overload on the copied parameter,
            // so no boxing happens.
            return a.Equals(b);
        }

        public static bool operator !=(GlyphMetrics a, GlyphMetrics b)
        {
            // Defined as the negation of ==, so the two operators can never disagree.
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                this.leftSideBearing.GetHashCode(),
                this.advanceHeight.GetHashCode(),
                this.rightSideBearing.GetHashCode(),
                this.topSideBearing.GetHashCode(),
                this.advanceHeight.GetHashCode(),
                this.bottomSideBearing.GetHashCode(),
                this.verticalOriginY.GetHashCode());
        }
    }
}
