/*
 * Gamma conversion selector: sRGB to or from linear, a custom exponent or its inverse, or
 * pass-through; ToLinear and FromLinear alias the sRGB pair.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_CONVERT_GAMMA_MODE
    public enum ConvertGammaMode
    {
        SrgbToLinear = 0,
        LinearToSrgb = 1,
        CustomExponent = 2,
        InverseCustomExponent = 3,
        Passthrough = 4,
        // The names GaussianBlurGpuEffect uses.
        ToLinear = SrgbToLinear,
        FromLinear = LinearToSrgb
    }
}
