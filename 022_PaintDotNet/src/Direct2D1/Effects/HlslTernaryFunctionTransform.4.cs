using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslTernaryFunctionTransform
    : HlslTransform
{
    [D2DInputCount(3)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(2)]
    [D2DInputDescription(2, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FaceForwardInputInputInputShader
        : IPixelShader<FaceForwardInputInputInputShader>
    {
        public Float4 Execute()
        {
            // Returns the first input unchanged where the dot product of the second and third is
            // negative, and negated otherwise. The dot product spans all four channels, so alpha
            // affects the sign. Example: i=(1,0,0,0), ng=(-1,0,0,0) gives dot -1, so n passes
            // through.
            return Hlsl.FaceForward(D2D.GetInput(0), D2D.GetInput(1), D2D.GetInput(2));
        }
    }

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
            return Hlsl.FaceForward(D2D.GetInput(0), D2D.GetInput(1), value3);
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FaceForwardInputValueInputShader
        : IValue2Shader<FaceForwardInputValueInputShader>
    {
        private readonly Float4 value2;

        static FaceForwardInputValueInputShader IValue2Shader<FaceForwardInputValueInputShader>.Create(Float4 value2)
        {
            return new FaceForwardInputValueInputShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<FaceForwardInputValueInputShader>.CreateTransform(in FaceForwardInputValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // The constant fills the middle operand, so image input 1 supplies the third argument,
            // not the second.
            return Hlsl.FaceForward(D2D.GetInput(0), value2, D2D.GetInput(1));
        }
    }
}
