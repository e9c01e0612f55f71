/*
 * Carries the opacity and 2D transform applied to a brush, as a mutable value type with value
 * equality and hashing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

public partial struct BrushProperties
    : IEquatable<BrushProperties>
{
    const float DefaultOpacity = 1.0f;

    /// <summary>
    /// Built anew on each read with opacity 1 and the identity matrix, so a brush given these
    /// settings is fully opaque and untransformed.
    /// </summary>
    public static BrushProperties Default
    {
        get
        {
            float opacity = DefaultOpacity;
            Matrix3x2Float transform = Matrix3x2Float.Identity;
            return new(opacity, transform);
        }
    }

    private float opacity;
    public float Opacity
    {
        readonly get => this.opacity;
        set => this.opacity = value;
    }

    private Matrix3x2Float transform;
    public Matrix3x2Float Transform
    {
        readonly get => this.transform;
        set => this.transform = value;
    }

    /// <summary>
    /// The transform is passed by in to avoid a copy at the call, though it is still copied into
    /// the field.
    /// </summary>
    public BrushProperties(
        float opacity,
        in Matrix3x2Float transform)
    {
        this.opacity = opacity;
        this.transform = transform;
    }

    #region Equality

    public readonly bool Equals(BrushProperties other)
        => this.Equals(in other);

    /// <summary>
    /// The priority attribute makes calls with a BrushProperties argument bind here ahead of the
    /// by-value overload. Opacity uses float.Equals, so two NaN opacities compare equal.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in BrushProperties other)
        => this.opacity.Equals(other.opacity)
            && this.transform.Equals(in other.transform);

    public override readonly bool Equals([NotNullWhen(true)] object? obj)
        => EquatableUtil.Equals(this, obj);

    public override readonly int GetHashCode()
        => HashCodeUtil.CombineHashCodes(
            this.opacity.GetHashCode(),
            this.transform.GetHashCode());

    #endregion
}
