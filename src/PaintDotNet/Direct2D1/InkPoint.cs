namespace PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Rendering;

/// <doc-path path="Direct2D1/D2D1_INK_POINT" name=""/>
public struct InkPoint
    : IEquatable<InkPoint>
{
    /// <doc-path path="Direct2D1/D2D1_INK_POINT/x" name=""/>
    public float X { get; set; }
    
    /// <doc-path path="Direct2D1/D2D1_INK_POINT/y" name=""/>
    public float Y { get; set; }

    /// <doc-path path="Direct2D1/D2D1_INK_POINT/radius" name=""/>
    public float Radius { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="InkPoint"/> struct.
    /// </summary>
    public InkPoint(float x, float y, float radius)
    {
        // Nothing validates the values. A negative or NaN radius is stored as given.
        this.X = x;
        this.Y = y;
        this.Radius = radius;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InkPoint"/> struct.
    /// </summary>
    public InkPoint(Point2Float point, float radius)
    {
        // Only the point's x and y are copied. The radius is always supplied separately.
        this.X = point.x;
        this.Y = point.y;
        this.Radius = radius;
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="InkPoint"/>.
    /// </summary>
    public readonly bool Equals(InkPoint other)
    {
        // float.Equals counts NaN as equal to NaN. The == operator below uses float == and does
        // not, so the two give different results for NaN members.
        return
            this.X.Equals(other.X) &&
            this.Y.Equals(other.Y) &&
            this.Radius.Equals(other.Radius);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="InkPoint"/>.<br/>
    /// </summary>
    public override readonly bool Equals(
        [NotNullWhen(true)]
        object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="InkPoint"/>.<br/>
    /// </summary>
    public static bool operator ==(InkPoint a, InkPoint b)
    {
        return
            a.X == b.X &&
            a.Y == b.Y &&
            a.Radius == b.Radius;
    }

    /// <summary>
    /// Determines whether this instance does not equal another object of type <see cref="InkPoint"/>.<br/>
    /// </summary>
    public static bool operator !=(InkPoint a, InkPoint b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Gets a hash code for this object.
    /// </summary>
    public override readonly int GetHashCode()
    {
        // float.GetHashCode keeps the hash consistent with Equals.
        return HashCodeUtil.CombineHashCodes(
            this.X.GetHashCode(),
            this.Y.GetHashCode(),
            this.Radius.GetHashCode());
    }
}
