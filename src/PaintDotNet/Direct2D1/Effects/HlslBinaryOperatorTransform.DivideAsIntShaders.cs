/*
 * Pixel shaders that treat each float channel's raw bits as a signed integer, divide, and
 * reinterpret the integer quotient back as float bits. They cover dividing one input by another,
 * an input by a constant, and a constant by an input. Each constant is a Float4 field supplied
 * through its Create method, while the effect entry points let native Direct2D code construct the
 * registered shader effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform
        : HlslTransform
    {
        internal readonly partial struct DivideAsIntInputInputShader : IPixelShader<DivideAsIntInputInputShader>
        {
            /// <summary>
            /// Exported with the stdcall convention so native Direct2D can call it as a function
            /// pointer; it writes the new effect through effectImpl and returns an HRESULT-style
            /// int.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            internal static unsafe int CreatePairEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<DivideAsIntInputInputShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct DivideAsIntInputValueShader : IValue2Shader<DivideAsIntInputValueShader>
        {
            /// <summary>
            /// The divisor, held as float-typed bits so its channels can be reinterpreted as
            /// integers per pixel.
            /// </summary>
            private readonly Float4 value2;

            static DivideAsIntInputValueShader IValue2Shader<DivideAsIntInputValueShader>.Create(Float4 value2) => new DivideAsIntInputValueShader(value2);
            
            public Float4 Execute()
            {
                // Per channel, integer bits 7 divided by integer bits 2 give 3; the quotient
                // truncates rather than rounding, then returns as float bits.
                return Hlsl.AsFloat(Hlsl.AsInt(D2D.GetInput(0)) / Hlsl.AsInt(value2));
            }
            
            static IPixelShaderTransformImpl IPixelShader<DivideAsIntInputValueShader>.CreateTransform(in DivideAsIntInputValueShader shader)
            {
                // Uses the default transform, matching the single simple input sampled with point
                // filtering.
                return PixelShaderTransforms.CreateDefault(shader);
            }

            /// <summary>
            /// Same native entry point as the pair shader, registering the constant-divisor
            /// variant.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
            internal static unsafe int CreateValueEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<DivideAsIntInputValueShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct DivideAsIntValueInputShader : IValue1Shader<DivideAsIntValueInputShader>
        {
            /// <summary>
            /// The dividend, applied identically to every pixel.
            /// </summary>
            private readonly Float4 value1;

            static DivideAsIntValueInputShader IValue1Shader<DivideAsIntValueInputShader>.Create(Float4 value1) => new DivideAsIntValueInputShader(value1);

            public Float4 Execute()
            {
                // Operand order is reversed from the input/value shader: the constant is divided
                // by the pixel's integer bits.
                return Hlsl.AsFloat(Hlsl.AsInt(value1) / Hlsl.AsInt(D2D.GetInput(0)));
            }


            static IPixelShaderTransformImpl IPixelShader<DivideAsIntValueInputShader>.CreateTransform(in DivideAsIntValueInputShader shader)
            {
                return PixelShaderTransforms.CreateDefault(shader);
            }
        }
    }
}
