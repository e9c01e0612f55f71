/*
 * Defines Direct2D pixel shaders that do bitwise AND or OR on four-channel float data. They
 * reinterpret each float's bits as an unsigned integer, combine the two, and reinterpret the
 * result back as a float. The AND shader reads no inputs and yields the same value for every pixel
 * from its two stored vectors. The OR shader combines two input images pixel by pixel. The
 * CreateEffect methods let native Direct2D build each effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform : HlslTransform
    {
        [AutoConstructor]
        [D2DInputCount(0)]
        [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct BitwiseAndValueValueShader : IValue1Value2Shader<BitwiseAndValueValueShader>, IPixelShader<BitwiseAndValueValueShader>
        {
            /// <summary>
            /// The two operands ANDed channel by channel, fixed when the shader is created through
            /// Create.
            /// </summary>
            private readonly Float4 value1;
            private readonly Float4 value2;

            static BitwiseAndValueValueShader IValue1Value2Shader<BitwiseAndValueValueShader>.Create(Float4 value1, Float4 value2)
            {
                return new BitwiseAndValueValueShader(value1, value2);
            }

            static IPixelShaderTransformImpl IPixelShader<BitwiseAndValueValueShader>.CreateTransform(in BitwiseAndValueValueShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Bits are reinterpreted, not numerically converted: 1.0f is 0x3F800000 and 2.0f
                // is 0x40000000, so their AND is 0, giving 0.0f.
                return Hlsl.AsFloat(Hlsl.AsUInt(value1) & Hlsl.AsUInt(value2));
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // Stdcall entry point that native code calls to create the effect instance,
                // passing on the int status from CreateEffectUnsafe.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseAndValueValueShader>(effectImpl);
            }
        }

        internal readonly partial struct BitwiseAndValueInputShader
        {
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // Same native creation hook as above, for the value-and-input AND variant.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseAndValueInputShader>(effectImpl);
            }
        }

        [D2DInputCount(2)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct BitwiseOrInputInputShader : IPixelShader<BitwiseOrInputInputShader>
        {
            static IPixelShaderTransformImpl IPixelShader<BitwiseOrInputInputShader>.CreateTransform(in BitwiseOrInputInputShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Inputs use point filtering, so each pixel's exact bit pattern reaches the OR
                // without being blended with its neighbors.
                return Hlsl.AsFloat(
                    Hlsl.AsUInt(D2D.GetInput(0)) |
                    Hlsl.AsUInt(D2D.GetInput(1)));
            }
        }
    }
}
