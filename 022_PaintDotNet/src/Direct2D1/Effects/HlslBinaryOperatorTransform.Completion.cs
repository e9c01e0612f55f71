using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The members of these shaders that no built part holds: the rectangle mapping (the default one:
/// each output pixel reads the input pixels at its own position).
/// </summary>
internal sealed partial class HlslBinaryOperatorTransform
{
    internal readonly partial struct AddAsIntInputInputShader
    {
        static IPixelShaderTransformImpl IPixelShader<AddAsIntInputInputShader>.CreateTransform(in AddAsIntInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct BitwiseAndInputInputShader
    {
        static IPixelShaderTransformImpl IPixelShader<BitwiseAndInputInputShader>.CreateTransform(in BitwiseAndInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }
}
