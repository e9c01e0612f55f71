/*
 * Pairs two float offsets for one glyph as an immutable value, with equality that compares both
 * floats exactly and operators that route through that comparison.
 */
using System;
using PaintDotNet;
namespace PaintDotNet.DirectWrite
{
    public struct GlyphOffset
        : IEquatable<GlyphOffset>
    {
        private float advanceOffset;
        private float ascenderOffset;

        public float AdvanceOffset { get { return this.advanceOffset; } }
        public float AscenderOffset { get { return this.ascenderOffset; } }

        public GlyphOffset(float advanceOffset, float ascenderOffset)
        {
            this.advanceOffset = advanceOffset;
            this.ascenderOffset = ascenderOffset;
        }

        public bool Equals(GlyphOffset other)
        {
            // Uses float ==, so NaN in either field makes a value unequal even to itself, while
            // 0.0f and -0.0f compare equal.
            return this.advanceOffset == other.advanceOffset &&
                this.ascenderOffset == other.ascenderOffset;
        }

        public override bool Equals(object obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator == (GlyphOffset a, GlyphOffset b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(GlyphOffset a, GlyphOffset b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                this.advanceOffset.GetHashCode(),
                this.ascenderOffset.GetHashCode());
        }
    }
}
