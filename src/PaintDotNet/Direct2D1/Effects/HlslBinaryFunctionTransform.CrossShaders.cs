/*
 * Computes, per pixel, the 3D cross product of the RGB (XYZ) parts of two operands, writing the
 * result to XYZ and 0 to alpha. The three shader variants differ only in where each operand comes
 * from: both from inputs, a constant on the left and an input on the right, or an input on the
 * left and a constant on the right. Operand order is kept in each variant because the cross
 * product changes sign when its operands are swapped. The constant variants are built through
 * their Create methods, which store the Float4 operand.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

#pragma warning disable CS9264
internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct CrossInputInputShader
        : IPixelShader<CrossInputInputShader>
    {
        /// <summary>
        /// Uses the default transform, so each output pixel reads only the input pixel at the same
        /// position.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<CrossInputInputShader>.CreateTransform(in CrossInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 c1 = D2D.GetInput(0);
            Float4 c2 = D2D.GetInput(1);
            
            // The alpha of both inputs is dropped. For example, (1,0,0) crossed with (0,1,0) gives
            // (0,0,1), and swapping the inputs gives (0,0,-1).
            Float3 result = Hlsl.Cross(c1.XYZ, c2.XYZ);
            
            return new Float4(result, 0);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct CrossValueInputShader
        : IValue1Shader<CrossValueInputShader>
    {
        /// <summary>
        /// This is the left operand. Only its XYZ part is used.
        /// </summary>
        private readonly Float4 value1;

        static CrossValueInputShader IValue1Shader<CrossValueInputShader>.Create(Float4 value1)
        {
            return new CrossValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<CrossValueInputShader>.CreateTransform(in CrossValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 c2 = D2D.GetInput(0);
            
            // The constant stays on the left, so this equals the two-input shader with the
            // constant as input 0.
            Float3 result = Hlsl.Cross(value1.XYZ, c2.XYZ);
            
            return new Float4(result, 0);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct CrossInputValueShader
        : IValue2Shader<CrossInputValueShader>
    {
        /// <summary>
        /// This is the right operand. Its W component is ignored.
        /// </summary>
        private readonly Float4 value2;

        static CrossInputValueShader IValue2Shader<CrossInputValueShader>.Create(Float4 value2)
        {
            return new CrossInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<CrossInputValueShader>.CreateTransform(in CrossInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }
        
        public Float4 Execute()
        {
            Float4 c1 = D2D.GetInput(0);
            
            // The input is the left operand and the constant the right, so the result has the
            // opposite sign to CrossValueInputShader for the same values.
            Float3 result = Hlsl.Cross(c1.XYZ, value2.XYZ);
            
            return new Float4(result, 0);
        }
    }
}
