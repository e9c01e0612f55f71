/*
 * Defines a Direct2D pixel shader with zero inputs that fills every pixel with the per-channel
 * floating-point remainder of two stored float4 constants. It also exposes an unmanaged, stdcall
 * entry point so native Direct2D can instantiate the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform
    {
        [D2DInputCount(0)]
        [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct ModulusValueValueShader
            : IValue1Value2Shader<ModulusValueValueShader>
        {
            /// <summary>
            /// Dividend, applied per channel against value2.
            /// </summary>
            private readonly Float4 value1;
            private readonly Float4 value2;

            /// <summary>
            /// Lets generic code that knows only IValue1Value2Shader build this shader from the two
            /// operands.
            /// </summary>
            static ModulusValueValueShader IValue1Value2Shader<ModulusValueValueShader>.Create(
                Float4 value1,
                Float4 value2)
            {
                return new(value1, value2);
            }

            static IPixelShaderTransformImpl IPixelShader<ModulusValueValueShader>.CreateTransform(
                in ModulusValueValueShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // HLSL % works on floats per component, e.g. (5.5, 7, 9, 1) % (2, 2, 4, 1) gives
                // (1.5, 1, 1, 0); every pixel gets the same result because there are no inputs.
                return value1 % value2;
            }

            /// <summary>
            /// Native callers receive the created effect through effectImpl, and the returned int
            /// reports success or failure.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateModulusValueValueEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ModulusValueValueShader>(effectImpl);
            }
        }
    }
}
