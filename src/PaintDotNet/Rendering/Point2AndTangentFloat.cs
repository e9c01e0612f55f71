using System;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// An AND composition of a <see cref="Point2Float"/> and a <see cref="Vector2Float"/>.
    /// </summary>
    /// <remarks>
    /// The point can be used to store a spline position, while the tangent can be used to
    /// store the tangent to the spline at that position.
    /// </remarks>
    public struct Point2AndTangentFloat
        : IEquatable<Point2AndTangentFloat>
    {
        /// <summary>
        /// Both fields are written only by the constructor and exposed read-only, so a value keeps
        /// its point and tangent once built. Equality and hashing use both parts, so two values at
        /// the same point with different tangents are unequal.
        /// </summary>
        private Point2Float point;
        private Vector2Float tangent;

        /// <summary>
        /// Gets a <see cref="Point2Float"/> that holds this instance's position.
        /// </summary>
        public Point2Float Point => point;

        /// <summary>
        /// Gets a <see cref="Vector2Float"/> that holds this instance's tangent.
        /// </summary>
        public Vector2Float Tangent => tangent;

        /// <summary>
        /// Performs an unchecked cast from a <see cref="Point2AndTangentDouble" /> to a <see cref="Point2AndTangentFloat" />.
        /// </summary>
        public static explicit operator Point2AndTangentFloat(Point2AndTangentDouble value) =>
            new Point2AndTangentFloat(
                (Point2Float)value.Point,
                (Vector2Float)value.Tangent);

        /// <summary>
        /// Constructs an instance of <see cref="Point2AndTangentFloat"/>.
        /// </summary>
        /// <param name="point">The point to use as the base of this instance.</param>
        /// <param name="tangent">The tangent to use in addition to the point.</param>
        public Point2AndTangentFloat(
            Point2Float point,
            Vector2Float tangent)
        {
            // Stored as given: the tangent is not normalized and may be zero, NaN or infinite.
            // Converting from the double type rounds both parts to float, which is why that
            // conversion is explicit.
            this.point = point;
            this.tangent = tangent;
        }

        /// <inheritdoc/>
        public bool Equals(Point2AndTangentFloat other) =>
            this.point.Equals(other.point) &&
            this.tangent.Equals(other.tangent);

        /// <inheritdoc/>
        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        /// <inheritdoc/>
        public static bool operator ==(Point2AndTangentFloat a, Point2AndTangentFloat b) =>
            a.Equals(b);

        /// <inheritdoc/>
        public static bool operator !=(Point2AndTangentFloat a, Point2AndTangentFloat b) =>
            !(a == b);

        /// <inheritdoc/>
        public override int GetHashCode() => HashCodeUtil.CombineHashCodes(point.GetHashCode(), tangent.GetHashCode());
    }
}
