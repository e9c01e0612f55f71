/*
 * QuadraticBezierDouble is a mutable value type holding two Point2Double points. It compares them
 * in order with each point's own Equals and hashes them together, so swapping the points gives a
 * different value.
 */
using System;

namespace PaintDotNet.Rendering;

public struct QuadraticBezierDouble
    : IEquatable<QuadraticBezierDouble>
{
    private Point2Double point1;
    private Point2Double point2;

    public Point2Double Point1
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

    public Point2Double Point2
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

    public QuadraticBezierDouble(Point2Double point1, Point2Double point2)
    {
        this.point1 = point1;
        this.point2 = point2;
    }

    /// <summary>
    /// Both points must match in order; the same points stored as point2 then point1 are not equal.
    /// </summary>
    public bool Equals(QuadraticBezierDouble other)
    {
        return
            point1.Equals(other.point1) &&
            point2.Equals(other.point2);
    }

    public override bool Equals(object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    public static bool operator ==(QuadraticBezierDouble a, QuadraticBezierDouble b)
    {
        return a.Equals(b);
    }

    public static bool operator !=(QuadraticBezierDouble a, QuadraticBezierDouble b)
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
