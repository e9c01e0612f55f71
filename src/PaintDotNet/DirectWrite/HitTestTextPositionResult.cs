/*
 * Immutable result of a text-position hit test, pairing a point with the hit metrics. Two results
 * are equal only when both parts are equal.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectWrite
{
    public readonly struct HitTestTextPositionResult
        : IEquatable<HitTestTextPositionResult>
    {
        private readonly Point2Float point;
        private readonly HitTestMetrics metrics;

        public Point2Float Point => point;

        public HitTestMetrics Metrics => metrics;

        internal HitTestTextPositionResult(Point2Float point, HitTestMetrics metrics)
        {
            this.point = point;
            this.metrics = metrics;
        }

        public bool Equals(HitTestTextPositionResult other) => point.Equals(other.point) && metrics.Equals(other.metrics);

        public override bool Equals(object? obj) => EquatableUtil.Equals(this, obj);
    }
}
