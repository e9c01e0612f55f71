namespace PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

/// <doc-path path="Direct2D1/D2D1_GRADIENT_STOP" name=""/>
public struct GradientStop
    : IEquatable<GradientStop>
{
    /// <summary>
    /// Both fields are read and written only through the properties. Equality and hashing read the
    /// fields directly.
    /// </summary>
    private float position;
    private ColorRgba128Float color;
    
    /// <doc-path path="Direct2D1/D2D1_GRADIENT_STOP/position" name=""/>
    public float Position
    {
        readonly get => this.position;
        set => this.position = value;
    }

    /// <doc-path path="Direct2D1/D2D1_GRADIENT_STOP/color" name=""/>
    public ColorRgba128Float Color
    {
        readonly get => this.color;
        set => this.color = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GradientStop"/> struct.
    /// </summary>
    public GradientStop(float position, ColorRgba128Float color)
    {
        this.position = position;
        this.color = color;
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="GradientStop"/>.
    /// </summary>
    public readonly bool Equals(GradientStop other)
    {
        return this.Equals(in other);
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="GradientStop"/>.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in GradientStop other)
    {
        // float.Equals treats NaN as equal to NaN, while the == operator below uses float ==,
        // where NaN never equals NaN. A stop with a NaN position is therefore Equals to itself but
        // not == to itself.
        return
            this.position.Equals(other.position) &&
            this.color.Equals(other.color);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="GradientStop"/>.<br/>
    /// </summary>
    public override readonly bool Equals(
        [NotNullWhen(true)]
        object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="GradientStop"/>.<br/>
    /// </summary>
    public static bool operator ==(in GradientStop a, in GradientStop b)
    {
        return
            a.position == b.position &&
            a.color == b.color;
    }

    /// <summary>
    /// Determines whether this instance does not equal another object of type <see cref="GradientStop"/>.<br/>
    /// </summary>
    public static bool operator !=(in GradientStop a, in GradientStop b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Gets a hash code for this object.
    /// </summary>
    public override readonly int GetHashCode()
    {
        // The hash uses float.GetHashCode, which is consistent with Equals, including for NaN.
        return HashCodeUtil.CombineHashCodes(
            this.position.GetHashCode(),
            this.color.GetHashCode());
    }
}
