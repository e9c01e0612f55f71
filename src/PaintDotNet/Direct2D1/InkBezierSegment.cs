namespace PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

/// <summary>
/// Describes a bezier segment to be used in an ink stroke.
/// </summary>
/// <doc-path path="Direct2D1/D2D1_INK_BEZIER_SEGMENT" name=""/>
public struct InkBezierSegment
    : IEquatable<InkBezierSegment>
{
    /// <summary>
    /// The first point of the segment.
    /// </summary>
    /// <doc-path path="Direct2D1/D2D1_INK_BEZIER_SEGMENT/point1" name=""/>
    public InkPoint Point1 { get; set; }

    /// <summary>
    /// The second point of the segment.
    /// </summary>
    /// <doc-path path="Direct2D1/D2D1_INK_BEZIER_SEGMENT/point2" name=""/>
    public InkPoint Point2 { get; set; }

    /// <summary>
    /// The final point of the segment.
    /// </summary>
    /// <doc-path path="Direct2D1/D2D1_INK_BEZIER_SEGMENT/point3" name=""/>
    public InkPoint Point3 { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="InkBezierSegment"/> struct.
    /// </summary>
    public InkBezierSegment(InkPoint point1, InkPoint point2, InkPoint point3)
    {
        // The three points are stored as given. Nothing checks them, and no radius range is
        // enforced here.
        this.Point1 = point1;
        this.Point2 = point2;
        this.Point3 = point3;
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="InkBezierSegment"/>.
    /// </summary>
    public readonly bool Equals(InkBezierSegment other)
    {
        // The by-value overload forwards to the `in` overload, so both give the same result. The
        // `in` overload has priority, which avoids copying the struct.
        return this.Equals(in other);
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="InkBezierSegment"/>.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in InkBezierSegment other)
    {
        // Equals compares points with InkPoint.Equals, which treats NaN coordinates as equal. The
        // == operator uses InkPoint ==, which does not.
        return
            this.Point1.Equals(other.Point1) &&
            this.Point2.Equals(other.Point2) &&
            this.Point3.Equals(other.Point3);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="InkBezierSegment"/>.<br/>
    /// </summary>
    public override readonly bool Equals(
        [NotNullWhen(true)]
        object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="InkBezierSegment"/>.<br/>
    /// </summary>
    public static bool operator ==(in InkBezierSegment a, in InkBezierSegment b)
    {
        return
            a.Point1 == b.Point1 &&
            a.Point2 == b.Point2 &&
            a.Point3 == b.Point3;
    }

    /// <summary>
    /// Determines whether this instance does not equal another object of type <see cref="InkBezierSegment"/>.<br/>
    /// </summary>
    public static bool operator !=(in InkBezierSegment a, in InkBezierSegment b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Gets a hash code for this object.
    /// </summary>
    public override readonly int GetHashCode()
    {
        // The hash is built from InkPoint hashes, which are consistent with InkPoint.Equals.
        return HashCodeUtil.CombineHashCodes(
            this.Point1.GetHashCode(),
            this.Point2.GetHashCode(),
            this.Point3.GetHashCode());
    }
}
