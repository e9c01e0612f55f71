namespace PaintDotNet.Imaging;

/// <summary>
/// The dithering applied when a format conversion loses precision; values equal the native WICBitmapDitherType.
/// </summary>
public enum BitmapDitherType
{
    None = 0,
    Solid = 0,
    Ordered4x4 = 1,
    Ordered8x8 = 2,
    Ordered16x16 = 3,
    Spiral4x4 = 4,
    Spiral8x8 = 5,
    DualSpiral4x4 = 6,
    DualSpiral8x8 = 7,
    ErrorDiffusion = 8,
}
