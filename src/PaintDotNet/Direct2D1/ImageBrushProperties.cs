namespace PaintDotNet.Direct2D1;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

/// <doc-path path="Direct2D1/D2D1_IMAGE_BRUSH_PROPERTIES" name=""/>
public struct ImageBrushProperties
    : IEquatable<ImageBrushProperties>
{
    /// <summary>
    /// These four fields are compared and hashed together. A change to any one of them makes a
    /// different brush description.
    /// </summary>
    private RectFloat sourceRectangle;
    private ExtendMode extendModeX;
    private ExtendMode extendModeY;
    private InterpolationMode interpolationMode;

    /// <doc-path path="Direct2D1/D2D1_IMAGE_BRUSH_PROPERTIES/sourceRectangle" name=""/>
    public RectFloat SourceRectangle
    {
        readonly get => this.sourceRectangle;
        set => this.sourceRectangle = value;
    }
    
    /// <doc-path path="Direct2D1/D2D1_IMAGE_BRUSH_PROPERTIES/extendModeX" name=""/>
    public ExtendMode ExtendModeX
    {
        readonly get => this.extendModeX;
        set => this.extendModeX = value;
    }

    /// <doc-path path="Direct2D1/D2D1_IMAGE_BRUSH_PROPERTIES/extendModeY" name=""/>
    public ExtendMode ExtendModeY
    {
        readonly get => this.extendModeY;
        set => this.extendModeY = value;
    }

    /// <doc-path path="Direct2D1/D2D1_IMAGE_BRUSH_PROPERTIES/interpolationMode" name=""/>
    public InterpolationMode InterpolationMode
    {
        readonly get => this.interpolationMode;
        set => this.interpolationMode = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBrushProperties"/> struct.
    /// </summary>
    public ImageBrushProperties(
        RectFloat sourceRectangle,
        ExtendMode extendModeX,
        ExtendMode extendModeY,
        InterpolationMode interpolationMode)
    {
        this.sourceRectangle = sourceRectangle;
        this.extendModeX = extendModeX;
        this.extendModeY = extendModeY;
        this.interpolationMode = interpolationMode;
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="ImageBrushProperties"/>.
    /// </summary>
    public readonly bool Equals(ImageBrushProperties other)
    {
        return this.Equals(in other);
    }

    /// <summary>
    /// Determines whether this instance equals another instance of <see cref="ImageBrushProperties"/>.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in ImageBrushProperties other)
    {
        // Equals uses the rectangle's Equals, while == below uses the rectangle's ==. The two
        // agree only as far as RectFloat's own Equals and == agree.
        return
            this.sourceRectangle.Equals(other.sourceRectangle) &&
            this.extendModeX == other.extendModeX &&
            this.extendModeY == other.extendModeY &&
            this.interpolationMode == other.interpolationMode;
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="ImageBrushProperties"/>.<br/>
    /// </summary>
    public override readonly bool Equals(
        [NotNullWhen(true)]
        object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <summary>
    /// Determines whether this instance equals another object of type <see cref="ImageBrushProperties"/>.<br/>
    /// </summary>
    public static bool operator ==(in ImageBrushProperties a, in ImageBrushProperties b)
    {
        return
            a.sourceRectangle == b.sourceRectangle &&
            a.extendModeX == b.extendModeX &&
            a.extendModeY == b.extendModeY &&
            a.interpolationMode == b.interpolationMode;
    }

    /// <summary>
    /// Determines whether this instance does not equal another object of type <see cref="ImageBrushProperties"/>.<br/>
    /// </summary>
    public static bool operator !=(in ImageBrushProperties a, in ImageBrushProperties b)
    {
        return !(a == b);
    }

    /// <summary>
    /// Gets a hash code for this object.
    /// </summary>
    public override readonly int GetHashCode()
    {
        // The enum members are hashed as their integer values, together with the rectangle's hash.
        return HashCodeUtil.CombineHashCodes(
            this.sourceRectangle.GetHashCode(),
            (int)this.extendModeX,
            (int)this.extendModeY,
            (int)this.interpolationMode);
    }
}
