/*
 * Holds the center, the gradient origin offset and the two radii of a radial gradient brush as a
 * mutable value. Both the object Equals and the plain Equals route to the in overload, which
 * compares the radii with float.Equals. Operator == compares them with == instead. The two
 * therefore disagree on NaN radii: Equals reports a match and == does not.
 */
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1;

public partial struct RadialGradientBrushProperties
    : System.IEquatable<RadialGradientBrushProperties>
{
    private Point2Float center;
    public Point2Float Center
    {
        readonly get => this.center;
        set => this.center = value;
    }

    private Point2Float gradientOriginOffset;
    public Point2Float GradientOriginOffset
    {
        readonly get => this.gradientOriginOffset;
        set => this.gradientOriginOffset = value;
    }

    private float radiusX;
    public float RadiusX
    {
        readonly get => this.radiusX;
        set => this.radiusX = value;
    }

    private float radiusY;
    public float RadiusY
    {
        readonly get => this.radiusY;
        set => this.radiusY = value;
    }

    public RadialGradientBrushProperties(
        Point2Float center,
        Point2Float gradientOriginOffset,
        float radiusX,
        float radiusY)
    {
        this.center = center;
        this.gradientOriginOffset = gradientOriginOffset;
        this.radiusX = radiusX;
        this.radiusY = radiusY;
    }

    /// <summary>
    /// Forwards to the by-reference overload, so both Equals paths compare the same four fields.
    /// </summary>
    public readonly bool Equals(RadialGradientBrushProperties other) => Equals(in other);

    /// <summary>
    /// Priority 1 makes a plain call resolve to this overload rather than being ambiguous with the
    /// by-value one.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in RadialGradientBrushProperties other)
    {
        return this.center.Equals(other.center)
            && this.gradientOriginOffset.Equals(other.gradientOriginOffset)
            && this.radiusX.Equals(other.radiusX)
            && this.radiusY.Equals(other.radiusY)
            ;
    }

    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Takes both operands by in reference and stops at the first mismatching field. Center and
    /// offset use Point2Float's == operator.
    /// </summary>
    public static bool operator ==(in RadialGradientBrushProperties a, in RadialGradientBrushProperties b)
    {
        return a.center == b.center
            && a.gradientOriginOffset == b.gradientOriginOffset
            && a.radiusX == b.radiusX
            && a.radiusY == b.radiusY
            ;
    }

    /// <summary>
    /// Hashes the four fields in the same order Equals compares them, with the radii hashed through
    /// float.GetHashCode.
    /// </summary>
    public override readonly int GetHashCode()
    {
        return HashCodeUtil.CombineHashCodes(
            this.center.GetHashCode(),
            this.gradientOriginOffset.GetHashCode(),
            this.radiusX.GetHashCode(),
            this.radiusY.GetHashCode());
    }
}
