/*
 * Holds three points in double precision, with field-by-field equality and a matching hash, and
 * accepts any BezierFloat without a cast. The setters change only the struct copy they are called
 * on.
 */
using System;
using PaintDotNet;

namespace PaintDotNet.Rendering
{
    public struct BezierDouble
        : IEquatable<BezierDouble>
    {
        private Point2Double point1;

        public Point2Double Point1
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

        private Point2Double point2;

        public Point2Double Point2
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

        private Point2Double point3;

        public Point2Double Point3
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
        /// Implicit because it widens: each Point2Float goes straight into a Point2Double parameter
        /// through that type's implicit conversion. The reverse direction needs the explicit
        /// operator on BezierFloat.
        /// </summary>
        public static implicit operator BezierDouble(BezierFloat bezier)
        {
            return new BezierDouble(
               bezier.Point1,
               bezier.Point2,
               bezier.Point3);
        }

        public BezierDouble(
            Point2Double point1,
            Point2Double point2,
            Point2Double point3)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.point3 = point3;
        }

        public bool Equals(BezierDouble other)
        {
            // Points are compared in order, and the check stops at the first pair that differs.
            return
                this.point1.Equals(other.point1) &&
                this.point2.Equals(other.point2) &&
                this.point3.Equals(other.point3);
        }

        public override bool Equals(object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        public static bool operator ==(BezierDouble a, BezierDouble b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(BezierDouble a, BezierDouble b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Hashes the same three points that Equals compares, so equal curves give equal hash
            // codes.
            return
                HashCodeUtil.CombineHashCodes(
                    point1.GetHashCode(),
                    point2.GetHashCode(),
                    point3.GetHashCode());
        }
    }
}
