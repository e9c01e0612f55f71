using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Measured text size plus how far ink extends past each edge. Positive overhangs mean ink
    /// outside the measured box.
    /// </summary>
    public readonly struct TextMeasurement
        : IEquatable<TextMeasurement>
    {
        private readonly float width;
        private readonly float height;
        private readonly float overhangLeft;
        private readonly float overhangTop;
        private readonly float overhangRight;
        private readonly float overhangBottom;

        public float Width => this.width;
        public float Height => this.height;
        public SizeDouble Size => new(this.width, this.height);

        public float OverhangLeft => this.overhangLeft;
        public float OverhangTop => this.overhangTop;
        public float OverhangRight => this.overhangRight;
        public float OverhangBottom => this.overhangBottom;

        /// <summary>
        /// Gets the rectangle that represents the measured dimensions of this text layout object.
        /// This is computed from <see cref="TextMeasurement.Size"/> and
        /// the overhang properties and <em>IS NOT THE SAFE BOUNDS FOR RENDERING THIS TEXT!!!</em>
        /// Use <see cref="SafeClipBounds"/> for that purpose.
        /// </summary>
        public RectFloat BlackBoxBounds
        {
            get
            {
                // Left and top overhangs are negated because they extend in the negative direction
                // from the origin.
                var left = -this.overhangLeft;
                var top = -this.overhangTop;
                var right = this.width + this.overhangRight;
                var bottom = this.height + this.overhangBottom;

                return RectFloat.FromEdges(left, top, right, bottom);
            }
        }

        /// <summary>
        /// Gets the conservative bounds of the pixels that will be rendered for this text,
        /// which will be larger than the box returned by <see cref="BlackBoxBounds"/>.
        /// These bounds are inflated by an additional pixel on all sides, and then rounded
        /// outwards to integer coordinates to ensure safe rendering.
        /// </summary>
        public RectFloat SafeClipBounds
        {
            get
            {
                // Clamping keeps the origin and the measured box inside the bounds even when an
                // overhang is negative, meaning the ink sits inside.
                var left = Math.Min(0f, -this.overhangLeft);
                var top = Math.Min(0f, -this.overhangTop);
                var right = this.width + Math.Max(0f, this.overhangRight);
                var bottom = this.height + Math.Max(0f, this.overhangBottom);

                // For example, edges (-0.3, 0, 10.2, 12) inflate to (-1.3, -1, 11.2, 13) and round
                // outward to (-2, -1, 12, 13).
                return (RectFloat)RectDouble.Inflate(RectDouble.FromEdges(left, top, right, bottom), 1.0, 1.0).Int32Bound;
            }
        }

        internal TextMeasurement(float width, float height, float overhangLeft, float overhangTop, float overhangRight, float overhangBottom)
        {
            this.width = width;
            this.height = height;
            this.overhangLeft = overhangLeft;
            this.overhangTop = overhangTop;
            this.overhangRight = overhangRight;
            this.overhangBottom = overhangBottom;
        }

        /// <summary>
        /// Both overloads compare with float Equals, so NaN fields compare equal to each other. The
        /// == operator uses float ==, where NaN never equals NaN.
        /// </summary>
        public bool Equals(TextMeasurement other) => Equals(in other);

        [OverloadResolutionPriority(1)]
        public bool Equals(in TextMeasurement other)
        {
            return this.width.Equals(other.width)
                && this.height.Equals(other.height)
                && this.overhangLeft.Equals(other.overhangLeft)
                && this.overhangTop.Equals(other.overhangTop)
                && this.overhangRight.Equals(other.overhangRight)
                && this.overhangBottom.Equals(other.overhangBottom);
        }

        public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(in TextMeasurement lhs, in TextMeasurement rhs)
        {
            return lhs.width == rhs.width
                && lhs.height == rhs.height
                && lhs.overhangLeft == rhs.overhangLeft
                && lhs.overhangTop == rhs.overhangTop
                && lhs.overhangRight == rhs.overhangRight
                && lhs.overhangBottom == rhs.overhangBottom;
        }

        public static bool operator !=(in TextMeasurement lhs, in TextMeasurement rhs) => !(lhs == rhs);

        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                this.width.GetHashCode(),
                this.height.GetHashCode(),
                this.overhangLeft.GetHashCode(),
                this.overhangTop.GetHashCode(),
                this.overhangRight.GetHashCode(),
                this.overhangBottom.GetHashCode());
        }
    }
}
