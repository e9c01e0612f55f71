using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Describes an elliptical arc between two points.
/// </summary>
/// <include file='ArcSegment.xmldoc' path='doc/members[@name="ArcSegment"]/*' />
public struct ArcSegment
    : IEquatable<ArcSegment>
{
    /// <summary>
    /// The end point of the arc.
    /// </summary>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="Point"]/*' />
    public Point2Float Point
    {
        readonly get
        {
            return this.point;
        }

        set
        {
            this.point = value;
        }
    }

    private Point2Float point;

    /// <summary>
    /// The x- and y-radius of the arc.
    /// </summary>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="Size"]/*' />
    public SizeFloat Size
    {
        readonly get
        {
            return this.size;
        }

        set
        {
            this.size = value;
        }
    }

    private SizeFloat size;

    /// <summary>
    /// Indicates the amount (in degrees) by which the ellipse is rotated relative to the current coordinate system.
    /// </summary>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="RotationAngle"]/*' />
    public float RotationAngle
    {
        readonly get
        {
            return this.rotationAngle;
        }

        set
        {
            this.rotationAngle = value;
        }
    }

    private float rotationAngle;

    /// <summary>
    /// Indicates whether the arc is drawn in the clockwise or counterclockwise direction.
    /// </summary>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="SweepDirection"]/*' />
    public SweepDirection SweepDirection
    {
        readonly get
        {
            return this.sweepDirection;
        }

        set
        {
            this.sweepDirection = value;
        }
    }

    private SweepDirection sweepDirection;

    /// <summary>
    /// Indicates whether the given arc sweeps through more than 180 degrees.
    /// </summary>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="ArcSize"]/*' />
    public ArcSize ArcSize
    {
        readonly get
        {
            return this.arcSize;
        }

        set
        {
            this.arcSize = value;
        }
    }

    private ArcSize arcSize;

    /// <summary>
    /// Contains the <see cref="Point"/>, <see cref="Size"/>, <see cref="RotationAngle"/>, <see cref="SweepDirection"/>, and <see cref="ArcSize"/> settings for this <see cref="ArcSegment"/>.
    /// </summary>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="ctor(Point2Float, SizeFloat, float, SweepDirection, ArcSize)"]/*' />
    public ArcSegment(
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

    // IEquatable

    /// <summary>
    /// Determines if this instance of <see cref="ArcSegment"/> is equal to another value.
    /// </summary>
    /// <returns>
    /// true if <paramref name="other"/>'s <see cref="Point"/>, <see cref="Size"/>, <see cref="RotationAngle"/>, <see cref="SweepDirection"/>, and <see cref="ArcSize"/> are equal to this instance's. Otherwise, false.
    /// </returns>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="Equals(ArcSegment)"]/*' />
    public readonly bool Equals(ArcSegment other) => Equals(in other);

    /// <summary>
    /// Determines if this instance of <see cref="ArcSegment"/> is equal to another value.
    /// </summary>
    /// <returns>
    /// true if <paramref name="other"/>'s <see cref="Point"/>, <see cref="Size"/>, <see cref="RotationAngle"/>, <see cref="SweepDirection"/>, and <see cref="ArcSize"/> are equal to this instance's. Otherwise, false.
    /// </returns>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="Equals(ArcSegment)"]/*' />
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in ArcSegment other)
    {
        // Float fields compare with Equals here, so NaN equals NaN and this agrees with
        // GetHashCode; the == operator below uses == instead, where NaN never equals itself.
        return
            this.point.Equals(other.point) &&
            this.size.Equals(other.size) &&
            this.rotationAngle.Equals(other.rotationAngle) &&
            this.sweepDirection == other.sweepDirection &&
            this.arcSize == other.arcSize;
    }

    // object

    /// <summary>
    /// Determines if this instance of <see cref="ArcSegment"/> is equal to another value.
    /// </summary>
    /// <returns>
    /// true if <paramref name="obj"/> is a <see cref="ArcSegment"/>, and its <see cref="Point"/>, <see cref="Size"/>, <see cref="RotationAngle"/>, <see cref="SweepDirection"/>, and <see cref="ArcSize"/> are equal to this instance's. Otherwise, false.
    /// </returns>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="Equals(object)"]/*' />
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Determines if two instances of <see cref="ArcSegment"/> are equal.
    /// </summary>
    /// <returns>
    /// true if <paramref name="a"/>'s <see cref="Point"/>, <see cref="Size"/>, <see cref="RotationAngle"/>, <see cref="SweepDirection"/>, and <see cref="ArcSize"/> are equal to <paramref name="b"/>'s. Otherwise, false.
    /// </returns>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="OpEquals"]/*' />
    public static bool operator ==(in ArcSegment a, in ArcSegment b)
    {
        // Uses == on each field, unlike Equals, so a segment holding a NaN radius or angle is not
        // == to itself even though Equals returns true.
        return
            a.point == b.point &&
            a.size == b.size &&
            a.rotationAngle == b.rotationAngle &&
            a.sweepDirection == b.sweepDirection &&
            a.arcSize == b.arcSize;
    }

    /// <summary>
    /// Determines if two instances of <see cref="ArcSegment"/> are not equal.
    /// </summary>
    public static bool operator !=(in ArcSegment a, in ArcSegment b) => !(a == b);

    // GetHashCode

    /// <summary>
    /// Gets the hash code for this <see cref="ArcSegment"/> instance.
    /// </summary>
    /// <returns>
    /// The hash code.
    /// </returns>
    /// <include file='ArcSegment.xmldoc' path='doc/members[@name="GetHashCode"]/*' />
    public override readonly int GetHashCode()
    {
        // Every field that Equals compares goes into the hash; a field added to Equals must be
        // added here too, or equal segments may hash apart.
        return HashCodeUtil.CombineHashCodes(
            this.point.GetHashCode(),
            this.size.GetHashCode(),
            this.rotationAngle.GetHashCode(),
            (int)this.sweepDirection,
            (int)this.arcSize);
    }
}
