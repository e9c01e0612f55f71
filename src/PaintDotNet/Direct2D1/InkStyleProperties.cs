namespace PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

/// <doc-path path="Direct2D1/D2D1_INK_STYLE_PROPERTIES" name=""/>
public struct InkStyleProperties
    : IEquatable<InkStyleProperties>
{
    /// <doc-path path="Direct2D1/D2D1_INK_STYLE_PROPERTIES/nibShape" name=""/>
    public InkNibShape NibShape { get; set; }

    /// <doc-path path="Direct2D1/D2D1_INK_STYLE_PROPERTIES/nibTransform" name=""/>
    public Matrix3x2Float NibTransform { get; set; }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="InkStyleProperties"/> struct.
    /// </summary>
    public InkStyleProperties(InkNibShape nibShape, in Matrix3x2Float nibTransform)
    {
        // The transform is passed by `in` to avoid copying the 3x2 matrix, but it is still copied
        // into the property.
        this.NibShape = nibShape;
        this.NibTransform = nibTransform;
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="InkStyleProperties"/>.
    /// </summary>
    public readonly bool Equals(InkStyleProperties other)
    {
        return this.Equals(in other);
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="InkStyleProperties"/>.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in InkStyleProperties other)
    {
        // The nib shape is compared as an enum, and the transform is compared with the matrix's
        // Equals. This type declares no == or != operators, so equality is available only through
        // Equals.
        return
            this.NibShape == other.NibShape &&
            this.NibTransform.Equals(other.NibTransform);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="InkStyleProperties"/>.<br/>
    /// </summary>
    public override readonly bool Equals(
        [NotNullWhen(true)]
        object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Gets a hash code for this object.
    /// </summary>
    public override readonly int GetHashCode()
    {
        // The nib shape is hashed as its integer value and combined with the matrix hash.
        return HashCodeUtil.CombineHashCodes(
            (int)this.NibShape,
            this.NibTransform.GetHashCode());
    }
}
