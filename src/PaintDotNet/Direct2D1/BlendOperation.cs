namespace PaintDotNet.Direct2D1;

/// <summary>
/// How a blend transform combines the weighted source and destination. The values equal
/// Direct2D's D2D1_BLEND_OPERATION, so the two convert by a cast.
/// </summary>
public enum BlendOperation
{
    Add = 1,
    Subtract = 2,
    ReverseSubtract = 3,
    Min = 4,
    Max = 5
}
