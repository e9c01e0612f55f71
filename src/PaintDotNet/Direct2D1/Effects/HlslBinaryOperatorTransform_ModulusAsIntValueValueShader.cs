/*
 * Produces a constant image whose every pixel is the integer remainder of two float4 values whose
 * bits are reinterpreted as int4. It takes no input images, so the result depends only on the two
 * stored values. Create and CreateEffect let shared code build the shader and register it with
 * Direct2D.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using static ComputeSharp.Hlsl;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform
    {
        ////////////////////////////
        // ModulusAsIntValueValueShader

        [D2DInputCount(0)]
        [AutoConstructor]
        [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct ModulusAsIntValueValueShader
            : IValue1Value2Shader<ModulusAsIntValueValueShader>
        {
            /// <summary>
            /// The dividend; its float bits are read as signed integers, not converted numerically.
            /// </summary>
            private readonly Float4 value1;
            /// <summary>
            /// The divisor, reinterpreted the same way; its order after value1 sets its place in
            /// the generated constructor.
            /// </summary>
            private readonly Float4 value2;

            /// <summary>
            /// The remainder is taken per component on the integer bit patterns and the integer
            /// result's bits are returned as floats.
            /// </summary>
            public Float4 Execute() => AsFloat(AsInt(value1) % AsInt(value2));

            /// <summary>
            /// Passes the arguments in field order, so value1 stays the dividend and value2 the
            /// divisor.
            /// </summary>
            static ModulusAsIntValueValueShader IValue1Value2Shader<ModulusAsIntValueValueShader>.Create(Float4 value1, Float4 value2) =>
                new ModulusAsIntValueValueShader(value1, value2);

            /// <summary>
            /// Uses the default transform, since the shader reads no inputs.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<ModulusAsIntValueValueShader>.CreateTransform(in ModulusAsIntValueValueShader shader) =>
                PixelShaderTransforms.CreateDefault(shader);

            /// <summary>
            /// Native stdcall entry point that Direct2D calls to create this effect; it returns the
            /// factory's HRESULT.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl) =>
                D2D1PixelShaderEffect.CreateEffectUnsafe<ModulusAsIntValueValueShader>(effectImpl);
        }
    }
}
