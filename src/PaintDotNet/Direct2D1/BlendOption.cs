namespace PaintDotNet.Direct2D1;

/// <summary>
/// The factor a blend transform multiplies the source or destination by. The values equal
/// Direct2D's D2D1_BLEND, so the two convert by a cast.
/// </summary>
public enum BlendOption
{
    Zero = 1,
    One = 2,
    SourceColor = 3,
    InverseSourceColor = 4,
    SourceAlpha = 5,
    InverseSourceAlpha = 6,
    DestinationAlpha = 7,
    InverseDestinationAlpha = 8,
    DestinationColor = 9,
    InverseDestinationColor = 10,
    SourceAlphaSaturate = 11,
    BlendFactor = 14,
    InverseBlendFactor = 15
}
