/*
 * Stores a start point and an end point in a mutable value type with field-wise equality. The ==
 * and != operators go through the typed Equals, Equals(object) is handed to EquatableUtil.Equals,
 * and GetHashCode hashes the same two points.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1
{
    public struct LinearGradientBrushProperties
        : IEquatable<LinearGradientBrushProperties>
    {
        private Point2Float startPoint;
        public Point2Float StartPoint
        {
            get => startPoint;
            set => startPoint = value;
        }

        private Point2Float endPoint;
        public Point2Float EndPoint
        {
            get => endPoint;
            set => endPoint = value;
        }

        public LinearGradientBrushProperties(Point2Float startPoint, Point2Float endPoint)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
        }

        /// <summary>
        /// Order matters here. If StartPoint and EndPoint are swapped, the result is unequal unless
        /// the two points are the same, because each field is compared only with its counterpart.
        /// </summary>
        public bool Equals(LinearGradientBrushProperties other)
        {
            return this.startPoint.Equals(other.startPoint)
                && this.endPoint.Equals(other.endPoint);
        }

        public override bool Equals(object obj) => EquatableUtil.Equals(this, obj);

        public static bool operator ==(LinearGradientBrushProperties a, LinearGradientBrushProperties b) => a.Equals(b);
        public static bool operator !=(LinearGradientBrushProperties a, LinearGradientBrushProperties b) => !(a == b);

        public override int GetHashCode()
        {
            // The hash covers exactly the fields that Equals compares, so equal values hash alike
            // as long as Point2Float's hash agrees with its own Equals.
            return HashCodeUtil.CombineHashCodes(
                this.startPoint.GetHashCode(),
                this.endPoint.GetHashCode());
        }
    }
}
