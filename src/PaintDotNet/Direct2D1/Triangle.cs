/*
 * Holds three points as a triangle with value equality. Points are compared by position, so a
 * triangle with the same points in another order is not equal.
 */
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    public struct Triangle : IEquatable<Triangle>
    {
        private Point2Float point1;
        private Point2Float point2;
        private Point2Float point3;
        
        public Point2Float Point1
        {
            readonly get => point1;
            set => point1 = value;
        }
        
        public Point2Float Point2
        {
            readonly get => point2;
            set => point2 = value;
        }
        
        public Point2Float Point3
        {
            readonly get => point3;
            set => point3 = value;
        }
        
        public Triangle(Point2Float point1, Point2Float point2, Point2Float point3)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.point3 = point3;
        }
        
        public readonly bool Equals(Triangle other)
        {
            return Equals(in other);
        }
        
        /// <summary>
        /// OverloadResolutionPriority(1) steers calls with a Triangle argument to this in overload.
        /// </summary>
        [OverloadResolutionPriority(1)]
        public readonly bool Equals(in Triangle other)
        {
            // Equals compares each point with Point2Float.Equals, while operator == uses
            // Point2Float's ==, so the two agree only as far as those do for the point type.
            return
                this.point1.Equals(other.point1) &&
                this.point2.Equals(other.point2) &&
                this.point3.Equals(other.point3);
        }
        
        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return EquatableUtil.Equals<Triangle, object>(this, obj);
        }
        
        public static bool operator ==(in Triangle a, in Triangle b)
        {
            return
                a.point1 == b.point1 &&
                a.point2 == b.point2 &&
                a.point3 == b.point3;
        }
        
        public static bool operator !=(in Triangle a, in Triangle b)
        {
            return !(a == b);
        }
        
        /// <summary>
        /// Hashes the three points in the same order as they are compared.
        /// </summary>
        public override readonly int GetHashCode()
        {
            return HashCodeUtil.CombineHashCodes(
                point1.GetHashCode(),
                point2.GetHashCode(),
                point3.GetHashCode()
            );
        }
    }
}
