using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Describes a cubic Bezier curve that is defined in a path.
/// </summary>
/// <include file='BezierSegment.xmldoc' path='doc/members[@name="BezierSegment"]/*' />
public struct BezierSegment
    : IEquatable<BezierSegment>
{
    /// <summary>
    /// The first control point for the Bezier segment.
    /// </summary>
    /// <include file='BezierSegment.xmldoc' path='doc/members[@name="Point1"]/*' />
    public Point2Float Point1
    {
        readonly get
        {
            return this.point1;
        }

        set
        {
            this.point1 = value;
        }
    }

    private Point2Float point1;

    /// <summary>
    /// The second control point for the Bezier segment.
    /// </summary>
    /// <include file='BezierSegment.xmldoc' path='doc/members[@name="Point2"]/*' />
    public Point2Float Point2
    {
        readonly get
        {
            return this.point2;
        }

        set
        {
            this.point2 = value;
        }
    }

    private Point2Float point2;

    /// <summary>
    /// The third control point for the Bezier segment.
    /// </summary>
    /// <include file='BezierSegment.xmldoc' path='doc/members[@name="Point3"]/*' />
    public Point2Float Point3
    {
        readonly get
        {
            return this.point3;
        }

        set
        {
            this.point3 = value;
        }
    }

    private Point2Float point3;

    /// <summary>
    /// Constructs a a <see cref="BezierSegment"/> with the given <see cref="Point1"/>, <see cref="Point2"/>, and <see cref="Point3"/> values.
    /// </summary>
    /// <include file='BezierSegment.xmldoc' path='doc/members[@name="ctor(Point2Float, Point2Float, Point2Float)"]/*' />
    public BezierSegment(
        Point2Float point1,
        Point2Float point2,
        Point2Float point3)
    {
        this.point1 = point1;
        this.point2 = point2;
        this.point3 = point3;
    }

    // IEquatable

    /// <summary>
    /// Determines if this instance of <see cref="BezierSegment"/> is equal to another value.
    /// </summary>
    /// <returns>
    /// true if <paramref name="other"/>'s <see cref="Point1"/>, <see cref="Point2"/>, and <see cref="Point3"/> are equal to this instance's. Otherwise, false.
    /// </returns>
    /// <include file='BezierSegment.xmldoc' path='doc/members[@name="Equals(BezierSegment)"]/*' />
    public readonly bool Equals(BezierSegment other) => Equals(in other);

    /// <summary>
    /// Determines if this instance of <see cref="BezierSegment"/> is equal to another value.
    /// </summary>
    /// <returns>
    /// true if <paramref name="other"/>'s <see cref="Point1"/>, <see cref="Point2"/>, and <see cref="Point3"/> are equal to this instance's. Otherwise, false.
    /// </returns>
    /// <include file='BezierSegment.xmldoc' path='doc/members[@name="Equals(BezierSegment)"]/*' />
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in BezierSegment other)
    {
        // Equals on each point, so NaN coordinates still count as equal and match the hash; the ==
        // operator below may disagree for NaN.
        return
            this.point1.Equals(other.point1) &&
            this.point2.Equals(other.point2) &&
            this.point3.Equals(other.point3);
    }

    // object

    /// <summary>
    /// Determines if this instance of <see cref="BezierSegment"/> is equal to another value.
    /// </summary>
    /// <returns>
    /// true if <paramref name="obj"/> is a <see cref="BezierSegment"/>, and its <see cref="Point1"/>, <see cref="Point2"/>, and <see cref="Point3"/> are equal to this instance's. Otherwise, false.
    /// </returns>
    /// <include file='BezierSegment.xmldoc' path='doc/members[@name="Equals(object)"]/*' />
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Determines if two instances of <see cref="BezierSegment"/> are equal.
    /// </summary>
    /// <returns>
    /// true if <paramref name="a"/>'s <see cref="Point1"/>, <see cref="Point2"/>, and <see cref="Point3"/> are equal to <paramref name="b"/>'s. Otherwise, false.
    /// </returns>
    /// <include file='BezierSegment.xmldoc' path='doc/members[@name="OpEquals"]/*' />
    public static bool operator ==(in BezierSegment a, in BezierSegment b)
    {
        // Uses == on each point, which for NaN coordinates can differ from Equals.
        return
            a.point1 == b.point1 &&
            a.point2 == b.point2 &&
            a.point3 == b.point3;
    }

    /// <summary>
    /// Determines if two instances of <see cref="BezierSegment"/> are not equal.
    /// </summary>
    public static bool operator !=(in BezierSegment a, in BezierSegment b) => !(a == b);

    // GetHashCode

    /// <summary>
    /// Gets the hash code for this <see cref="BezierSegment"/> instance.
    /// </summary>
    /// <returns>
    /// The hash code.
    /// </returns>
    /// <include file='BezierSegment.xmldoc' path='doc/members[@name="GetHashCode"]/*' />
    public override readonly int GetHashCode()
    {
        // Hashes the same three points Equals compares; keep the two in step when adding fields.
        return HashCodeUtil.CombineHashCodes(
            this.point1.GetHashCode(),
            this.point2.GetHashCode(),
            this.point3.GetHashCode());
    }
}
