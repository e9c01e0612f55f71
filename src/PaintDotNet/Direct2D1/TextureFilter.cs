namespace PaintDotNet.Direct2D1;

/// <summary>
/// How a texture is sampled when minified, magnified and between mip levels. The values equal
/// Direct2D's D2D1_FILTER, so the two convert by a cast.
/// </summary>
public enum TextureFilter
{
    MinMagMipPoint = 0x00,
    Nearest = MinMagMipPoint,
    MinMagPointMipLinear = 0x01,
    MinPointMagLinearMipPoint = 0x04,
    MinPointMagMipLinear = 0x05,
    MinLinearMagMipPoint = 0x10,
    MinLinearMagPointMipLinear = 0x11,
    MinMagLinearMipPoint = 0x14,
    MinMagMipLinear = 0x15,
    MinificationLinearMagnificationLinearMipLinear = MinMagMipLinear,
    San_Multisample_Linear = MinMagMipLinear,
    Anisotropic = 0x55
}
