namespace PaintDotNet.Direct2D1;

public partial struct RadialGradientBrushProperties
{
    /// <summary>
    /// The negation of the == operator, with the same field-by-field comparison.
    /// </summary>
    public static bool operator !=(in RadialGradientBrushProperties a, in RadialGradientBrushProperties b)
        => !(a == b);
}
