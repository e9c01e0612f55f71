/*
 * Stores three single-precision points, with field-by-field equality and a hash over the same
 * points. It can be produced from a BezierDouble only by an explicit cast.
 */
using System;
using PaintDotNet;

namespace PaintDotNet.Rendering
{
    public struct BezierFloat
        : IEquatable<BezierFloat>
    {
        private Point2Float point1;

        public Point2Float Point1
        {
            get
            {
                return this.point1;
            }

            set
            {
                this.point1 = value;
            }
        }

        private Point2Float point2;

        public Point2Float Point2
        {
            get
            {
                return this.point2;
            }

            set
            {
                this.point2 = value;
            }
        }

        private Point2Float point3;

        public Point2Float Point3
        {
            get
            {
                return this.point3;
            }

            set
            {
                this.point3 = value;
            }
        }

        /// <summary>
        /// Explicit because it narrows: each point goes through the explicit Point2Float cast, so
        /// callers must write the cast to accept any precision that cast loses.
        /// </summary>
        public static explicit operator BezierFloat(BezierDouble bezier)
        {
            return new BezierFloat(
               (Point2Float)bezier.Point1,
               (Point2Float)bezier.Point2,
               (Point2Float)bezier.Point3);
        }

        /// <summary>
        /// Points are stored as given with no checks, so NaN or infinite coordinates are kept.
        /// </summary>
        public BezierFloat(
            Point2Float point1,
            Point2Float point2,
            Point2Float point3)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.point3 = point3;
        }

        public bool Equals(BezierFloat other)
        {
            // Compares point1, point2 and point3 in that order, stopping at the first mismatch.
            return
                this.point1.Equals(other.point1) &&
                this.point2.Equals(other.point2) &&
                this.point3.Equals(other.point3);
        }

        public override bool Equals(object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator ==(BezierFloat a, BezierFloat b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(BezierFloat a, BezierFloat b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Built from the same three points as Equals, which keeps hashing consistent with
            // equality.
            return
                HashCodeUtil.CombineHashCodes(
                    point1.GetHashCode(),
                    point2.GetHashCode(),
                    point3.GetHashCode());
        }
    }
}
