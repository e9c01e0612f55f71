using PaintDotNet.Rendering;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents the primaries and reference white of an RGB color space as coordinate pairs in the xyY chromaticity diagram.
/// Component values are represented as <see cref="double"/>.
/// </summary>
/// <param name="red">The red primary coordinate pair.</param>
/// <param name="green">The green primary coordinate pair.</param>
/// <param name="blue">The blue primary coordinate pair.</param>
/// <param name="white">The reference white coordinate pair.</param>
public readonly struct RgbPrimariesXY(
    Point2Double red,
    Point2Double green,
    Point2Double blue,
    Point2Double white)
    : IEquatable<RgbPrimariesXY>
{
    /// <summary>
    /// Gets or initializes the red primary coordinate pair.
    /// </summary>
    public Point2Double Red { get; init; } = red;

    /// <summary>
    /// Gets or initializes the green primary coordinate pair.
    /// </summary>
    public Point2Double Green { get; init; } = green;

    /// <summary>
    /// Gets or initializes the blue primary coordinate pair.
    /// </summary>
    public Point2Double Blue { get; init; } = blue;

    /// <summary>
    /// Gets or initializes the reference white coordinate pair.
    /// </summary>
    public Point2Double White { get; init; } = white;

    /// <inheritdoc/>
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        // Only another boxed RgbPrimariesXY can compare equal; null or other types give false.
        return EquatableUtil.Equals<RgbPrimariesXY, object>(this, obj);
    }

    /// <inheritdoc/>
    public bool Equals(RgbPrimariesXY other)
    {
        // Forwards to the in overload so there is one comparison to keep in step with GetHashCode.
        return Equals(in other);
    }

    /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
    [OverloadResolutionPriority(1)]
    public bool Equals(in RgbPrimariesXY other)
    {
        // Compares through Point2Double.Equals, so NaN handling may differ from the == operator
        // below.
        return
            this.Red.Equals(other.Red) &&
            this.Green.Equals(other.Green) &&
            this.Blue.Equals(other.Blue) &&
            this.White.Equals(other.White);
    }

    /// <summary>
    /// Equality operator.
    /// </summary>
    public static bool operator ==(in RgbPrimariesXY left, in RgbPrimariesXY right)
    {
        // Uses Point2Double == for each pair; with NaN coordinates this can disagree with Equals.
        return
            left.Red == right.Red &&
            left.Green == right.Green &&
            left.Blue == right.Blue &&
            left.White == right.White;
    }

    /// <summary>
    /// Inequality operator.
    /// </summary>
    public static bool operator !=(in RgbPrimariesXY left, in RgbPrimariesXY right)
    {
        return !(left == right);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Hashes the same four fields Equals compares, keeping equal values on equal hashes.
        return HashCode.Combine(this.Red, this.Green, this.Blue, this.White);
    }
}
