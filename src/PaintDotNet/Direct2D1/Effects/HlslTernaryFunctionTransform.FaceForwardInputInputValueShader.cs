/*
 * Pixel shader that applies HLSL faceforward at each pixel, taking operands 1 and 2 from two
 * point-sampled image inputs and operand 3 from a stored constant. The IValue3Shader Create builds
 * it from that constant, and CreateTransform hands it to the default pixel-shader transform.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslTernaryFunctionTransform
    : HlslTransform
{
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FaceForwardInputInputValueShader
        : IValue3Shader<FaceForwardInputInputValueShader>
    {
        /// <summary>
        /// The constant third operand, set once through the generated constructor. It is the
        /// shader's only field.
        /// </summary>
        private readonly Float4 value3;

        /// <summary>
        /// Builds the shader around the fixed third operand; both inputs still come from images.
        /// </summary>
        static FaceForwardInputInputValueShader IValue3Shader<FaceForwardInputInputValueShader>.Create(Float4 value3)
        {
            return new FaceForwardInputInputValueShader(value3);
        }

        static IPixelShaderTransformImpl IPixelShader<FaceForwardInputInputValueShader>.CreateTransform(in FaceForwardInputInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Input 0 holds operand 1 and input 1 holds operand 2, which matches how
            // Input1Input2Value3Transform connects them.
            return Hlsl.FaceForward(D2D.GetInput(0), D2D.GetInput(1), value3);
        }
    }
}
