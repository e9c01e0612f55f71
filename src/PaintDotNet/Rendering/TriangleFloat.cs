/*
 * Stores a triangle as three Point2Float vertices that callers can read or replace one at a time,
 * and compares triangles by value, vertex by vertex, with the hash built over the same vertices.
 */
using System;

namespace PaintDotNet.Rendering
{
    public struct TriangleFloat
        : IEquatable<TriangleFloat>
    {
        private Point2Float point1;
        public Point2Float Point1 { get => point1; set => point1 = value; }

        private Point2Float point2;
        public Point2Float Point2 { get => point2; set => point2 = value; }

        private Point2Float point3;
        public Point2Float Point3 { get => point3; set => point3 = value; }

        public TriangleFloat(Point2Float point1, Point2Float point2, Point2Float point3)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.point3 = point3;
        }

        /// <summary>
        /// Vertices are compared slot by slot, so triangles with the same corners listed in a
        /// different order, such as (A, B, C) and (B, C, A), are not equal.
        /// </summary>
        public bool Equals(TriangleFloat other)
        {
            return
                this.point1.Equals(other.point1) &&
                this.point2.Equals(other.point2) &&
                this.point3.Equals(other.point3);
        }

        public override bool Equals(object obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        /// <summary>
        /// Both operators route through Equals(TriangleFloat), so they always agree with it.
        /// </summary>
        public static bool operator ==(TriangleFloat a, TriangleFloat b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(TriangleFloat a, TriangleFloat b)
        {
            return !(a == b);
        }

        /// <summary>
        /// The point hashes are combined in slot order, matching how Equals pairs vertices.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                point1.GetHashCode(),
                point2.GetHashCode(),
                point3.GetHashCode());
        }
    }
}
