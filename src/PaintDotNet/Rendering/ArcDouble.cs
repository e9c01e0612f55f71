/*
 * Holds an arc as a mutable value: a point, a size, a rotation angle, a sweep direction and an arc
 * size, stored exactly as given. Equality compares all five fields and the hash code combines the
 * same five, so equal values hash alike and the struct works as a dictionary or set key. Because
 * it is a struct with setters, setting a property changes only the copy it is called on, not any
 * value it was copied from.
 */
using System;
using PaintDotNet;

namespace PaintDotNet.Rendering
{
    public struct ArcDouble
        : IEquatable<ArcDouble>
    {
        private Point2Double point;

        public Point2Double Point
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

        private SizeDouble size;

        public SizeDouble Size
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

        private double rotationAngle;

        public double RotationAngle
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
        /// Nothing is validated: negative or zero sizes, NaN values and angles of any size are
        /// stored unchanged.
        /// </summary>
        public ArcDouble(
            Point2Double point,
            SizeDouble size,
            double rotationAngle,
            SweepDirection sweepDirection,
            ArcSize arcSize)
        {
            this.point = point;
            this.size = size;
            this.rotationAngle = rotationAngle;
            this.sweepDirection = sweepDirection;
            this.arcSize = arcSize;
        }

        public bool Equals(ArcDouble other)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so an arc with a NaN angle
            // still equals itself; the check stops at the first field that differs.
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

        public static bool operator ==(ArcDouble a, ArcDouble b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(ArcDouble a, ArcDouble b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // The two enums are cast to their underlying int values so they can join the field
            // hashes.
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
