using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Holds the two points of a quadratic Bezier segment as a mutable value. Equality, the operators
/// and hashing are all built on those two points.
/// </summary>
public struct QuadraticBezierSegment
    : System.IEquatable<QuadraticBezierSegment>
{
    private Point2Float point1;
    public Point2Float Point1
    {
        readonly get => this.point1;
        set => this.point1 = value;
    }

    private Point2Float point2;
    public Point2Float Point2
    {
        readonly get => this.point2;
        set => this.point2 = value;
    }

    public QuadraticBezierSegment(
        Point2Float point1,
        Point2Float point2)
    {
        this.point1 = point1;
        this.point2 = point2;
    }

    /// <summary>
    /// Compares the points with Point2Float.Equals, whereas operator == below uses Point2Float's ==
    /// operator.
    /// </summary>
    public readonly bool Equals(QuadraticBezierSegment other)
    {
        return this.point1.Equals(other.point1)
            && this.point2.Equals(other.point2)
            ;
    }

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Checks point1 before point2 and stops at the first mismatch.
    /// </summary>
    public static bool operator ==(QuadraticBezierSegment a, QuadraticBezierSegment b)
    {
        return a.point1 == b.point1
            && a.point2 == b.point2
            ;
    }

    public static bool operator !=(QuadraticBezierSegment a, QuadraticBezierSegment b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Combines point1's hash and then point2's hash, covering the same two fields that Equals
    /// compares.
    /// </summary>
    public override readonly int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            this.point1.GetHashCode(),
            this.point2.GetHashCode());
    }
}
