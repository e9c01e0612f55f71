/*
 * Shader profile selector numbered 0 to 5, from the oldest pixel shader profile through
 * ComputeShader50.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_SHADER_PROFILE
    internal enum D2D1ShaderProfile2
    {
        PixelShader40Level91 = 0,
        PixelShader40Level93 = 1,
        PixelShader40 = 2,
        PixelShader41 = 3,
        PixelShader50 = 4,
        ComputeShader50 = 5
    }
}
