/*
 * QuadraticBezierFloat is the single-precision twin of QuadraticBezierDouble. It holds two
 * Point2Float points, compares them in order with each point's own Equals and combines their hash
 * codes, so swapping the points gives a different value.
 */
using System;

namespace PaintDotNet.Rendering;

public struct QuadraticBezierFloat
    : IEquatable<QuadraticBezierFloat>
{
    private Point2Float point1;
    private Point2Float point2;

    public Point2Float Point1
    {
        get
        {
            return point1;
        }

        set
        {
            point1 = value;
        }
    }

    public Point2Float Point2
    {
        get
        {
            return point2;
        }

        set
        {
            point2 = value;
        }
    }

    public QuadraticBezierFloat(Point2Float point1, Point2Float point2)
    {
        this.point1 = point1;
        this.point2 = point2;
    }

    /// <summary>
    /// Both points must match in order; the same points stored as point2 then point1 are not equal.
    /// </summary>
    public bool Equals(QuadraticBezierFloat other)
    {
        return
            point1.Equals(other.point1) &&
            point2.Equals(other.point2);
    }

    public override bool Equals(object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    public static bool operator ==(QuadraticBezierFloat a, QuadraticBezierFloat b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(QuadraticBezierFloat a, QuadraticBezierFloat b)
    {
        return !(a == b);
    }

    public override int GetHashCode()
    {
        // Hashes the same two fields Equals compares, keeping equal values on equal hash codes.
        return HashCodeUtil.CombineHashCodes(
            point1.GetHashCode(),
            point2.GetHashCode());
    }
}
