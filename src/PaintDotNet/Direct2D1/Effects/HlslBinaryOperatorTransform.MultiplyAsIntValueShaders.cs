/*
 * Defines Direct2D pixel shaders that treat each float4 as raw 32-bit integer bit patterns, then
 * multiply or divide the components as integers and return the result reinterpreted as float. The
 * value-value shader has no image inputs and takes both operands from constant Float4 fields. The
 * input-input shader reads its two operands from two point-sampled inputs. The unmanaged stdcall
 * factory methods give native Direct2D a function pointer that creates each shader's effect
 * through ComputeSharp.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ComputeSharp.Hlsl;

#pragma warning disable CS9113 // Parameter is unread.
#pragma warning disable SA1201 // Elements should appear in the correct order

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform
        : HlslTransform
    {
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
        internal readonly partial struct MultiplyAsIntValueInputShader : IValue1Shader<MultiplyAsIntValueInputShader>
        {
            /// <summary>
            /// The stdcall UnmanagedCallersOnly signature lets native code call this as a plain
            /// function pointer; the created effect is written through effectImpl and the status
            /// comes back as the int.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateMultiplyAsIntInputEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MultiplyAsIntValueInputShader>(effectImpl);
            }
        }

        [D2DInputCount(0)]
        [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MultiplyAsIntValueValueShader : IValue1Value2Shader<MultiplyAsIntValueValueShader>
        {
            /// <summary>
            /// Both operands are per-component bit patterns, not numeric floats; they are fixed for
            /// the whole output.
            /// </summary>
            private readonly Float4 value1;
            private readonly Float4 value2;

            /// <summary>
            /// Builds the shader through the constructor that AutoConstructor generates, keeping
            /// the order value1 then value2.
            /// </summary>
            static MultiplyAsIntValueValueShader IValue1Value2Shader<MultiplyAsIntValueValueShader>.Create(
                Float4 value1,
                Float4 value2)
            {
                return new MultiplyAsIntValueValueShader(
                    value1,
                    value2);
            }

            static IPixelShaderTransformImpl IPixelShader<MultiplyAsIntValueValueShader>.CreateTransform(in MultiplyAsIntValueValueShader shader)
            {
                return PixelShaderTransforms.CreateDefault<MultiplyAsIntValueValueShader>(in shader);
            }

            public Float4 Execute()
            {
                // AsInt reinterprets bits rather than converting values: components whose bits are
                // the integers 3 and 4 give bits 12, returned unchanged as a float.
                return AsFloat(AsInt(value1) * AsInt(value2));
            }

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateMultiplyAsIntValueEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MultiplyAsIntValueValueShader>(effectImpl);
            }
        }

        /// <summary>
        /// Point filtering with simple inputs samples each input at the output pixel without
        /// interpolation, so blended neighbours never corrupt the bit patterns.
        /// </summary>
        [D2DInputCount(2)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
        internal readonly partial struct DivideAsIntInputInputShader : IPixelShader<DivideAsIntInputInputShader>
        {
            static IPixelShaderTransformImpl IPixelShader<DivideAsIntInputInputShader>.CreateTransform(in DivideAsIntInputInputShader shader)
            {
                return PixelShaderTransforms.CreateDefault<DivideAsIntInputInputShader>(in shader);
            }

            public Float4 Execute()
            {
                // Integer division truncates toward zero, so bit patterns 7 and 2 give 3 and -7
                // and 2 give -3.
                return AsFloat(AsInt(D2D.GetInput(0)) / AsInt(D2D.GetInput(1)));
            }
        }
    }
}
