/*
 * Pairs a buffer precision with a tile size in a mutable value type with field-wise equality. The
 * == and != operators go through the typed Equals, Equals(object) is handed to
 * EquatableUtil.Equals, and GetHashCode combines the same two fields.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct RenderingControls
        : IEquatable<RenderingControls>
    {
        private BufferPrecision bufferPrecision;
        public BufferPrecision BufferPrecision
        {
            get => bufferPrecision;
            set => bufferPrecision = value;
        }

        private SizeInt32 tileSize;
        public SizeInt32 TileSize
        {
            get => tileSize;
            set => tileSize = value;
        }

        /// <summary>
        /// The tile size is stored as given, and a zero or negative width or height is kept
        /// unchanged.
        /// </summary>
        public RenderingControls(BufferPrecision bufferPrecision, SizeInt32 tileSize)
        {
            this.bufferPrecision = bufferPrecision;
            this.tileSize = tileSize;
        }

        public bool Equals(RenderingControls other)
        {
            // Precision is compared by enum value and TileSize through SizeInt32.Equals. Tile
            // sizes of 256×256 and 256×512 therefore make two values unequal even when their
            // precision matches.
            return this.bufferPrecision == other.bufferPrecision
                && this.tileSize.Equals(other.tileSize);
        }

        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(RenderingControls a, RenderingControls b) => a.Equals(b);
        public static bool operator !=(RenderingControls a, RenderingControls b) => !(a == b);

        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                (int)this.bufferPrecision,
                this.tileSize.GetHashCode());
        }
    }
}
