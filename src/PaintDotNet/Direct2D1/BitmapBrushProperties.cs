using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Describes how a bitmap is tiled across an area.
/// </summary>
/// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="BitmapBrushProperties"]/*' />
public struct BitmapBrushProperties
    : IEquatable<BitmapBrushProperties>
{
    /// <summary>
    /// Gets the default <see cref="BitmapBrushProperties"/>,
    /// </summary>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="Default"]/*' />
    public static BitmapBrushProperties Default
    {
        get
        {
            // Both axes clamp with linear filtering; note that default(BitmapBrushProperties) is
            // the all-zero enum values, not necessarily this.
            return new BitmapBrushProperties(ExtendMode.Clamp, ExtendMode.Clamp, InterpolationMode.Linear);
        }
    }

    /// <summary>
    /// Gets or sets the extend mode for the brush in the horizontal direction.
    /// </summary>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="ExtendModeX"]/*' />
    public ExtendMode ExtendModeX
    {
        readonly get
        {
            return this.extendModeX;
        }

        set
        {
            this.extendModeX = value;
        }
    }

    private ExtendMode extendModeX;

    /// <summary>
    /// Gets or sets the extend mode for the brush in the vertical direction.
    /// </summary>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="ExtendModeY"]/*' />
    public ExtendMode ExtendModeY
    {
        readonly get
        {
            return this.extendModeY;
        }

        set
        {
            this.extendModeY = value;
        }
    }

    private ExtendMode extendModeY;

    /// <summary>
    /// Gets or sets the <see cref="InterpolationMode"/> of the brush.
    /// </summary>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="InterpolationMode"]/*' />
    public InterpolationMode InterpolationMode
    {
        readonly get
        {
            return this.interpolationMode;
        }

        set
        {
            this.interpolationMode = value;
        }
    }

    private InterpolationMode interpolationMode;

    /// <summary>
    /// Constructs an instance of a <see cref="BitmapBrushProperties"/> structure by using the specified extend modes and interpolation mode.
    /// </summary>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="ctor(ExtendMode, ExtendMode, InterpolationMode)"]/*' />
    public BitmapBrushProperties(
        ExtendMode extendModeX,
        ExtendMode extendModeY,
        InterpolationMode interpolationMode)
    {
        // No validation: any enum value, named or not, is stored as given.
        this.extendModeX = extendModeX;
        this.extendModeY = extendModeY;
        this.interpolationMode = interpolationMode;
    }

    // IEquatable

    /// <summary>
    /// Determines if this instance of <see cref="BitmapBrushProperties"/> is equal to another value.
    /// </summary>
    /// <returns>
    /// true if <paramref name="other"/>'s <see cref="ExtendModeX"/>, <see cref="ExtendModeY"/>, and <see cref="InterpolationMode"/> are equal to this instance's. Otherwise, false.
    /// </returns>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="Equals(BitmapBrushProperties)"]/*' />
    public readonly bool Equals(BitmapBrushProperties other) =>
        this.extendModeX == other.extendModeX &&
        this.extendModeY == other.extendModeY &&
        this.interpolationMode == other.interpolationMode;

    // object

    /// <summary>
    /// Determines if this instance of <see cref="BitmapBrushProperties"/> is equal to another value.
    /// </summary>
    /// <returns>
    /// true if <paramref name="obj"/> is a <see cref="BitmapBrushProperties"/>, and its <see cref="ExtendModeX"/>, <see cref="ExtendModeY"/>, and <see cref="InterpolationMode"/> are equal to this instance's. Otherwise, false.
    /// </returns>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="Equals(object)"]/*' />
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Determines if two instances of <see cref="BitmapBrushProperties"/> are equal.
    /// </summary>
    /// <returns>
    /// true if <paramref name="a"/>'s <see cref="ExtendModeX"/>, <see cref="ExtendModeY"/>, and <see cref="InterpolationMode"/> are equal to <paramref name="b"/>'s. Otherwise, false.
    /// </returns>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="OpEquals"]/*' />
    public static bool operator ==(BitmapBrushProperties a, BitmapBrushProperties b) => a.Equals(b);

    /// <summary>
    /// Determines if two instances of <see cref="BitmapBrushProperties"/> are not equal.
    /// </summary>
    /// <returns>
    /// true if <paramref name="a"/>'s <see cref="ExtendModeX"/>, <see cref="ExtendModeY"/>, and <see cref="InterpolationMode"/> are not equal to <paramref name="b"/>'s. Otherwise, false.
    /// </returns>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="OpNotEquals"]/*' />
    public static bool operator !=(BitmapBrushProperties a, BitmapBrushProperties b) => !(a == b);

    // GetHashCode

    /// <summary>
    /// Gets the hash code for this <see cref="BitmapBrushProperties"/> instance.
    /// </summary>
    /// <returns>
    /// The hash code.
    /// </returns>
    /// <include file='BitmapBrushProperties.xmldoc' path='doc/members[@name="GetHashCode"]/*' />
    public override readonly int GetHashCode() =>
        HashCodeUtil.CombineHashCodes(
            (int)this.extendModeX,
            (int)this.extendModeY,
            (int)this.interpolationMode);
}
