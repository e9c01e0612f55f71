using System;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// An AND composition of a <see cref="Point2Double"/> and a <see cref="Vector2Double"/>.
    /// </summary>
    /// <remarks>
    /// The point can be used to store a spline position, while the tangent can be used to
    /// store the tangent to the spline at that position.
    /// </remarks>
    public struct Point2AndTangentDouble
        : IEquatable<Point2AndTangentDouble>
    {
        /// <summary>
        /// Both fields are written only by the constructor and exposed read-only, so a value keeps
        /// its point and tangent once built. Equality and hashing use both parts, so two values at
        /// the same point with different tangents are unequal.
        /// </summary>
        private Point2Double point;
        private Vector2Double tangent;

        /// <summary>
        /// Gets a <see cref="Point2Double"/> that holds this instance's position.
        /// </summary>
        public Point2Double Point => point;

        /// <summary>
        /// Gets a <see cref="Vector2Double"/> that holds this instance's tangent.
        /// </summary>
        public Vector2Double Tangent => tangent;

        /// <summary>
        /// Performs an unchecked cast from a <see cref="Point2AndTangentFloat" /> to a <see cref="Point2AndTangentDouble" />.
        /// </summary>
        public static implicit operator Point2AndTangentDouble(Point2AndTangentFloat value) =>
            new Point2AndTangentDouble(
                (Point2Double)value.Point,
                (Vector2Double)value.Tangent);

        /// <summary>
        /// Constructs an instance of <see cref="Point2AndTangentDouble"/>.
        /// </summary>
        /// <param name="point">The point to use as the base of this instance.</param>
        /// <param name="tangent">The tangent to use in addition to the point.</param>
        public Point2AndTangentDouble(
            Point2Double point,
            Vector2Double tangent)
        {
            // Stored as given: the tangent is not normalized and may be zero, NaN or infinite.
            // Widening from the float type is exact, which is why that conversion can be implicit.
            this.point = point;
            this.tangent = tangent;
        }

        /// <inheritdoc/>
        public bool Equals(Point2AndTangentDouble other) =>
            this.point.Equals(other.point) &&
            this.tangent.Equals(other.tangent);

        /// <inheritdoc/>
        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        /// <inheritdoc/>
        public static bool operator ==(Point2AndTangentDouble a, Point2AndTangentDouble b) =>
            a.Equals(b);

        /// <inheritdoc/>
        public static bool operator !=(Point2AndTangentDouble a, Point2AndTangentDouble b) =>
            !(a == b);

        /// <inheritdoc/>
        public override int GetHashCode() => HashCodeUtil.CombineHashCodes(point.GetHashCode(), tangent.GetHashCode());
    }
}
