/*
 * Declares Direct2D pixel shaders for a bitwise XOR of values. The input variant only exposes an
 * effect factory. The zero-input variant holds two constant Float4 operands and produces the XOR
 * of their bit patterns for every output pixel. Each factory passes its shader type to
 * D2D1PixelShaderEffect.CreateEffectUnsafe, which fills effectImpl and returns an int result.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform : HlslTransform
    {
        /// <summary>
        /// The pixel shader for <see cref="HlslBinaryOperatorTransform.BitwiseXorValue"/> using 1 input.
        /// </summary>
        internal readonly partial struct BitwiseXorValueInputShader : IValue1Shader<BitwiseXorValueInputShader>
        {
            /// <summary>
            /// UnmanagedCallersOnly with stdcall means this method can only be reached through a
            /// function pointer from native code, not called directly from C#.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateInputShaderEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseXorValueInputShader>(effectImpl);
            }
        }

        /// <summary>
        /// The pixel shader for <see cref="HlslBinaryOperatorTransform.BitwiseXorValue"/> using 0 inputs.
        /// </summary>
        [D2DInputCount(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DCompileOptions(ComputeSharp.D2D1.D2D1CompileOptions.EnableLinking | ComputeSharp.D2D1.D2D1CompileOptions.OptimizationLevel3 | ComputeSharp.D2D1.D2D1CompileOptions.PackMatrixRowMajor)]
        [AutoConstructor]
        internal readonly partial struct BitwiseXorValueValueShader : IValue1Value2Shader<BitwiseXorValueValueShader>
        {
            /// <summary>
            /// The two XOR operands, set by the constructor used in Create; because XOR is
            /// commutative, their order does not change the result.
            /// </summary>
            private readonly Float4 value1;
            private readonly Float4 value2;

            static BitwiseXorValueValueShader IValue1Value2Shader<BitwiseXorValueValueShader>.Create(Float4 value1, Float4 value2)
            {
                return new BitwiseXorValueValueShader(value1, value2);
            }

            /// <summary>
            /// Uses the default transform, with no custom input or output rectangle mapping.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<BitwiseXorValueValueShader>.CreateTransform(in BitwiseXorValueValueShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Reinterprets each channel's 32 bits as uint, XORs them, and reinterprets the
                // result as float without numeric conversion; for example 1.0f XOR 1.0f gives
                // all-zero bits, which reads back as 0.0f.
                return Hlsl.AsFloat(Hlsl.AsUInt(this.value1) ^ Hlsl.AsUInt(this.value2));
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateValueShaderEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseXorValueValueShader>(effectImpl);
            }
        }
    }
}
