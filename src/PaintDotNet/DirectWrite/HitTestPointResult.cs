/*
 * Immutable result of a point hit test: whether the hit is on the trailing side, whether the point
 * lies inside the text, and the metrics at the hit. Equality and hashing both use all three
 * fields, so values that compare equal always hash equal.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite
{
    public readonly struct HitTestPointResult
        : IEquatable<HitTestPointResult>
    {
        private readonly bool isTrailingHit;
        private readonly bool isInside;
        private readonly HitTestMetrics metrics;

        public bool IsTrailingHit => isTrailingHit;

        public bool IsInside => isInside;

        public HitTestMetrics Metrics => metrics;

        internal HitTestPointResult(bool isTrailingHit, bool isInside, HitTestMetrics metrics)
        {
            this.isTrailingHit = isTrailingHit;
            this.isInside = isInside;
            this.metrics = metrics;
        }

        public bool Equals(HitTestPointResult other) => Equals(in other);

        /// <summary>
        /// The priority makes the compiler choose this by-reference overload over the by-value one
        /// when both apply.
        /// </summary>
        [OverloadResolutionPriority(1)]
        public bool Equals(in HitTestPointResult other)
        {
            return isTrailingHit.Equals(other.isTrailingHit) && isInside.Equals(other.isInside) && metrics.Equals(other.metrics);
        }

        public override bool Equals(object? obj) => EquatableUtil.Equals(this, obj);

        public override int GetHashCode() => HashCodeUtil.CombineHashCodes(isTrailingHit.GetHashCode(), isInside.GetHashCode(), metrics.GetHashCode());
    }
}
