using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
{
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct ModulusAsIntInputInputShader : IPixelShader<ModulusAsIntInputInputShader>
    {
    }
}
