/*
 * Records a point, a unit tangent vector, two integer end markers and a float length. Every
 * property has a getter only, so values are set through the constructor and changed only by
 * replacing the whole struct. The == and != operators use the typed Equals, which checks all five
 * fields, and GetHashCode combines those same five fields.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct PointDescription
        : IEquatable<PointDescription>
    {
        private Point2Float point;
        public Point2Float Point => point;

        private Point2Float unitTangentVector;
        public Point2Float UnitTangentVector => unitTangentVector;

        private int endSegment;
        public int EndSegment => endSegment;

        private int endFigure;
        public int EndFigure => endFigure;

        private float lengthToEndSegment;
        public float LengthToEndSegment => lengthToEndSegment;

        /// <summary>
        /// Each argument is stored exactly as passed, and no field is checked or normalized here.
        /// </summary>
        public PointDescription(
            Point2Float point,
            Point2Float unitTangentVector,
            int endSegment,
            int endFigure,
            float lengthToEndSegment)
        {
            this.point = point;
            this.unitTangentVector = unitTangentVector;
            this.endSegment = endSegment;
            this.endFigure = endFigure;
            this.lengthToEndSegment = lengthToEndSegment;
        }

        public bool Equals(PointDescription other)
        {
            // Every field is compared with Equals. For the float length this means a NaN matches
            // another NaN, because float.Equals treats NaN as equal to itself, unlike the float ==
            // operator.
            return this.point.Equals(other.point)
                && this.unitTangentVector.Equals(other.unitTangentVector)
                && this.endSegment.Equals(other.endSegment)
                && this.endFigure.Equals(other.endFigure)
                && this.lengthToEndSegment.Equals(other.lengthToEndSegment);
        }

        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(PointDescription a, PointDescription b) => a.Equals(b);
        public static bool operator !=(PointDescription a, PointDescription b) => !(a == b);

        public override int GetHashCode()
        {
            // The two int fields are passed as they are, since an int's hash is its own value.
            return HashCodeUtil.CombineHashCodes(
                this.point.GetHashCode(),
                this.unitTangentVector.GetHashCode(),
                this.endSegment,
                this.endFigure,
                this.lengthToEndSegment.GetHashCode());
        }
    }
}
