using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// A cubic Bézier segment in double precision: two control points and the end point, its start
    /// being the end of whatever came before. Laid out as six consecutive doubles, the same shape as
    /// Direct2D's float BezierSegment, so runs of segments convert as flat runs of numbers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BezierSegmentDouble
        : IEquatable<BezierSegmentDouble>
    {
        private Point2Double point1;
        private Point2Double point2;
        private Point2Double point3;

        public Point2Double Point1
        {
            readonly get => this.point1;
            set => this.point1 = value;
        }

        public Point2Double Point2
        {
            readonly get => this.point2;
            set => this.point2 = value;
        }

        public Point2Double Point3
        {
            readonly get => this.point3;
            set => this.point3 = value;
        }

        public BezierSegmentDouble(Point2Double point1, Point2Double point2, Point2Double point3)
        {
            this.point1 = point1;
            this.point2 = point2;
            this.point3 = point3;
        }

        public readonly bool Equals(BezierSegmentDouble other)
        {
            return this.point1 == other.point1
                && this.point2 == other.point2
                && this.point3 == other.point3;
        }

        public override readonly bool Equals([NotNullWhen(true)] object? obj)
        {
            return obj is BezierSegmentDouble other && Equals(other);
        }

        public override readonly int GetHashCode()
        {
            return HashCode.Combine(this.point1, this.point2, this.point3);
        }

        public static bool operator ==(BezierSegmentDouble left, BezierSegmentDouble right) => left.Equals(right);

        public static bool operator !=(BezierSegmentDouble left, BezierSegmentDouble right) => !left.Equals(right);

        public override readonly string ToString()
        {
            return $"{{{this.point1}, {this.point2}, {this.point3}}}";
        }
    }
}
