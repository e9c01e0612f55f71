/*
 * Two Direct2D pixel shaders treat each float4 channel's bits as a 32-bit integer and multiply
 * them per component by a constant float4 whose bits are treated the same way. The product's bits
 * are then read back as floats. One shader puts the input on the left; the other puts the constant
 * on the left.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Effects;
using PaintDotNet.Rendering;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform : HlslTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MultiplyAsIntInputValueShader : IValue2Shader<MultiplyAsIntInputValueShader>
        {
            /// <summary>
            /// The right-hand operand, used only for its raw bit pattern and not its float value.
            /// </summary>
            private readonly float4 value2;

            /// <summary>
            /// Factory required by the interface, so generic code can build the shader from just
            /// the constant.
            /// </summary>
            static MultiplyAsIntInputValueShader IValue2Shader<MultiplyAsIntInputValueShader>.Create(float4 value2) => new MultiplyAsIntInputValueShader(value2);

            static IPixelShaderTransformImpl IPixelShader<MultiplyAsIntInputValueShader>.CreateTransform(in MultiplyAsIntInputValueShader shader) => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// Example: if the input channel's bits read as integer 3 and value2's as integer 2,
            /// the output channel holds the bits of integer 6.
            /// </summary>
            public float4 Execute() => Hlsl.AsFloat(Hlsl.AsInt(D2D.GetInput(0)) * Hlsl.AsInt(this.value2));
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MultiplyAsIntValueInputShader : IValue1Shader<MultiplyAsIntValueInputShader>
        {
            /// <summary>
            /// The left-hand operand, likewise used only as bits.
            /// </summary>
            private readonly float4 value1;

            static MultiplyAsIntValueInputShader IValue1Shader<MultiplyAsIntValueInputShader>.Create(float4 value1) => new MultiplyAsIntValueInputShader(value1);

            static IPixelShaderTransformImpl IPixelShader<MultiplyAsIntValueInputShader>.CreateTransform(in MultiplyAsIntValueInputShader shader) => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// Integer multiplication is commutative, so this returns the same bits as the value2
            /// shader for equal operands.
            /// </summary>
            public float4 Execute() => Hlsl.AsFloat(Hlsl.AsInt(this.value1) * Hlsl.AsInt(D2D.GetInput(0)));
        }
    }
}
