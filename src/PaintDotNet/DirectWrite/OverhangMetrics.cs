/*
 * Immutable overhang distances for the four edges, which only this assembly can construct. Equals
 * uses float.Equals per edge, so NaN matches NaN. The == operator uses float ==, so the two
 * disagree when any edge is NaN. The hash combines all four edges in the same order, which keeps
 * it consistent with Equals.
 */
namespace PaintDotNet.DirectWrite
{
    public readonly struct OverhangMetrics
        : IEquatable<OverhangMetrics>
    {
        private readonly float left;
        private readonly float top;
        private readonly float right;
        private readonly float bottom;

        public float Left => left;

        public float Top => top;

        public float Right => right;

        public float Bottom => bottom;

        internal OverhangMetrics(float left, float top, float right, float bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        public bool Equals(OverhangMetrics other)
        {
            return left.Equals(other.left) && top.Equals(other.top) && right.Equals(other.right) && bottom.Equals(other.bottom);
        }

        public override bool Equals(object? obj) => EquatableUtil.Equals(this, obj);

        /// <summary>
        /// The operator compares with float ==, so an edge that is NaN in both values makes this
        /// return false even though Equals returns true.
        /// </summary>
        public static bool operator ==(OverhangMetrics a, OverhangMetrics b)
        {
            return a.left == b.left && a.top == b.top && a.right == b.right && a.bottom == b.bottom;
        }

        public static bool operator !=(OverhangMetrics a, OverhangMetrics b) => !(a == b);

        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(left.GetHashCode(), top.GetHashCode(), right.GetHashCode(), bottom.GetHashCode());
        }
    }
}
