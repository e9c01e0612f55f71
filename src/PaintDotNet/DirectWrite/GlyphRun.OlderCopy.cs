/*
 * Bundles one run of glyphs as a value that ITextRenderer.DrawGlyphRun receives: font face, em
 * size, glyph count, index, advance and offset arrays, orientation and bidi level. The struct
 * holds array references, not copies, so copying a GlyphRun, or keeping one after a call, shares
 * the same arrays with whoever built it. Equality combines reference identity for the font face,
 * exact scalar comparisons, and ArrayUtil comparisons for the three arrays.
 */
using System;
using System.Windows.Media;
using PaintDotNet;
using PaintDotNet.Rendering;
namespace PaintDotNet.DirectWrite
{
    public struct GlyphRun
        : IEquatable<GlyphRun>
    {
        /// <summary>
        /// Equals compares this field by reference, so two distinct font face objects never make
        /// runs equal.
        /// </summary>
        private IFontFace fontFace;
        private float fontEmSize;
        /// <summary>
        /// This is stored separately from the arrays, and the constructor does not check it against
        /// any array length.
        /// </summary>
        private int glyphCount;
        private ushort[] glyphIndices;
        private float[] glyphAdvances;
        private GlyphOffset[] glyphOffsets;
        /// <summary>
        /// Stored as 0 or 1 rather than bool; IsSideways turns any non-zero value back into true.
        /// </summary>
        private int isSideways;
        private int bidiLevel;

        public IFontFace FontFace { get { return this.fontFace; } }
        public float FontEmSize { get { return this.fontEmSize; } }
        public int GlyphCount { get { return this.glyphCount; } }
        public ushort[] GlyphIndices { get { return this.glyphIndices; } }
        public float[] GlyphAdvances { get { return this.glyphAdvances; } }
        public GlyphOffset[] GlyphOffsets { get { return this.glyphOffsets; } }
        public bool IsSideways { get { return (this.isSideways != 0); } }
        public int BidiLevel { get { return this.bidiLevel; } }

        /// <summary>
        /// Arrays are kept by reference, so later writes to the caller's arrays show through the
        /// getters and change what Equals returns.
        /// </summary>
        public GlyphRun(
            IFontFace fontFace,
            float fontEmSize,
            int glyphCount,
            ushort[] glyphIndices,
            float[] glyphAdvances,
            GlyphOffset[] glyphOffsets,
            bool isSideways,
            int bidiLevel)
        {
            this.fontFace = fontFace;
            this.fontEmSize = fontEmSize;
            this.glyphCount = glyphCount;
            this.glyphIndices = glyphIndices;
            this.glyphAdvances = glyphAdvances;
            this.glyphOffsets = glyphOffsets;
            this.isSideways = isSideways ? 1 : 0;
            this.bidiLevel = bidiLevel;
        }

        public bool Equals(GlyphRun other)
        {
            // The terms are evaluated left to right and stop at the first false, so the array
            // comparisons run only after font face, em size and count already match.
            return object.ReferenceEquals(this.fontFace, other.fontFace) &&
                this.fontEmSize == other.fontEmSize &&
                this.glyphCount == other.glyphCount &&
                ArrayUtil.Equals(this.glyphIndices, other.glyphIndices) &&
                ArrayUtil.Equals(this.glyphAdvances, other.glyphAdvances) &&
                ArrayUtil.Equals(this.glyphOffsets, other.glyphOffsets) &&
                this.isSideways == other.isSideways &&
                this.bidiLevel == other.bidiLevel;
        }

        public override bool Equals(object obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator == (GlyphRun a, GlyphRun b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(GlyphRun a, GlyphRun b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Combines eight component hashes; the three arrays are hashed through
            // HashCodeUtil.CreateHashCode, matching the ArrayUtil comparisons that Equals uses.
            return HashCodeUtil.CombineHashCodes(
                this.fontFace.GetHashCode(),
                this.fontEmSize.GetHashCode(),
                this.glyphCount.GetHashCode(),
                HashCodeUtil.CreateHashCode(this.glyphIndices),
                HashCodeUtil.CreateHashCode(this.glyphAdvances),
                HashCodeUtil.CreateHashCode(this.glyphOffsets),
                this.isSideways.GetHashCode(),
                this.bidiLevel.GetHashCode());
        }
    }
}
