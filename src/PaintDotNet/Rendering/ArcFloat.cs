/*
 * Single-precision counterpart of the double arc type: it stores a point, a size, a float rotation
 * angle, a sweep direction and an arc size without any validation. Field-by-field equality and a
 * hash built from the same five fields keep Equals and GetHashCode consistent, so instances can
 * serve as hash keys. The setters act on the struct copy at hand, not on the value it was copied
 * from.
 */
using System;
using PaintDotNet;

namespace PaintDotNet.Rendering
{
    public struct ArcFloat
        : IEquatable<ArcFloat>
    {
        private Point2Float point;

        public Point2Float Point
        {
            get
            {
                return this.point;
            }

            set
            {
                this.point = value;
            }
        }

        private SizeFloat size;

        public SizeFloat Size
        {
            get
            {
                return this.size;
            }

            set
            {
                this.size = value;
            }
        }

        private float rotationAngle;

        public float RotationAngle
        {
            get
            {
                return this.rotationAngle;
            }

            set
            {
                this.rotationAngle = value;
            }
        }

        private SweepDirection sweepDirection;

        public SweepDirection SweepDirection
        {
            get
            {
                return this.sweepDirection;
            }

            set
            {
                this.sweepDirection = value;
            }
        }

        private ArcSize arcSize;

        public ArcSize ArcSize
        {
            get
            {
                return this.arcSize;
            }

            set
            {
                this.arcSize = value;
            }
        }

        /// <summary>
        /// Values are stored as passed; a negative size or a NaN angle is accepted.
        /// </summary>
        public ArcFloat(
            Point2Float point,
            SizeFloat size,
            float rotationAngle,
            SweepDirection sweepDirection,
            ArcSize arcSize)
        {
            this.point = point;
            this.size = size;
            this.rotationAngle = rotationAngle;
            this.sweepDirection = sweepDirection;
            this.arcSize = arcSize;
        }

        public bool Equals(ArcFloat other)
        {
            // float.Equals counts NaN as equal to NaN, so == stays reflexive here even though
            // float's own == returns false for NaN; evaluation stops at the first mismatch.
            return
                this.point.Equals(other.point) &&
                this.size.Equals(other.size) &&
                this.rotationAngle.Equals(other.rotationAngle) &&
                this.sweepDirection == other.sweepDirection &&
                this.arcSize == other.arcSize;
        }

        public override bool Equals(object? obj)
        {
            return EquatableUtil.Equals(this, obj);
        }

        /// <summary>
        /// Both operators route through Equals(ArcFloat), so they share its NaN handling.
        /// </summary>
        public static bool operator ==(ArcFloat a, ArcFloat b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ArcFloat a, ArcFloat b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Sweep direction and arc size enter the hash as their int values.
            return
                HashCodeUtil.CombineHashCodes(
                    point.GetHashCode(),
                    size.GetHashCode(),
                    rotationAngle.GetHashCode(),
                    (int)sweepDirection,
                    (int)arcSize);
        }
    }
}
