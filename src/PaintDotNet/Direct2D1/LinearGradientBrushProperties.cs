/*
 * Holds the start and end points of a linear gradient brush as a mutable value. Equals, the
 * equality operators and GetHashCode are all built on those two points.
 */
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1;

public struct LinearGradientBrushProperties
    : System.IEquatable<LinearGradientBrushProperties>
{
    private Point2Float startPoint;
    public Point2Float StartPoint
    {
        readonly get => this.startPoint;
        set => this.startPoint = value;
    }

    private Point2Float endPoint;
    public Point2Float EndPoint
    {
        readonly get => this.endPoint;
        set => this.endPoint = value;
    }

    public LinearGradientBrushProperties(
        Point2Float startPoint,
        Point2Float endPoint)
    {
        this.startPoint = startPoint;
        this.endPoint = endPoint;
    }

    /// <summary>
    /// Compares each point with Point2Float.Equals, whereas operator == below compares them with
    /// Point2Float's == operator.
    /// </summary>
    public readonly bool Equals(LinearGradientBrushProperties other)
    {
        return this.startPoint.Equals(other.startPoint)
            && this.endPoint.Equals(other.endPoint)
            ;
    }

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Takes both operands by value and checks the start point before the end point, stopping at
    /// the first mismatch.
    /// </summary>
    public static bool operator ==(LinearGradientBrushProperties a, LinearGradientBrushProperties b)
    {
        return a.startPoint == b.startPoint
            && a.endPoint == b.endPoint
            ;
    }

    public static bool operator !=(LinearGradientBrushProperties a, LinearGradientBrushProperties b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Combines the start hash and then the end hash, covering the same two fields that Equals
    /// compares.
    /// </summary>
    public override readonly int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            this.startPoint.GetHashCode(),
            this.endPoint.GetHashCode());
    }
}
