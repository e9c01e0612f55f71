/*
 * Computes a per-pixel bitwise AND of two Direct2D input images by reinterpreting each pixel's
 * float4 bits as uint4, ANDing them and reinterpreting back. Both inputs use point filtering and
 * simple one-to-one sampling, so each output pixel depends only on the same pixel of each input.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Collections;
using System.Runtime.CompilerServices;

using static ComputeSharp.Hlsl;
using static ComputeSharp.D2D1.D2D;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform
    {
        //////////////////////////////////
        // BitwiseAndInputInputShader

        [D2DInputCount(2)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct BitwiseAndInputInputShader
            : IPixelShader<BitwiseAndInputInputShader>
        {
            /// <summary>
            /// Builds the Direct2D transform for this shader from the default pixel-shader
            /// transform, with no custom mapping of input rectangles.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<BitwiseAndInputInputShader>.CreateTransform(in BitwiseAndInputInputShader shader) =>
                PixelShaderTransforms.CreateDefault(shader);

            /// <summary>
            /// The operation works on raw bits, not numeric values: for example 1.0f (0x3F800000)
            /// AND 0.5f (0x3F000000) gives 0x3F000000, which reads back as 0.5f.
            /// </summary>
            public Float4 Execute() => AsFloat(AsUInt(GetInput(0)) & AsUInt(GetInput(1)));
        }
    }
}
