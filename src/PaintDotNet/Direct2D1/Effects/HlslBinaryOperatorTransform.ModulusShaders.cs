/*
 * Builds Direct2D pixel shaders that take a per-channel floating-point modulus of pixels, either
 * between two inputs or between one input and a constant Float4. Each constant shader is built
 * from its value through its Create method and gets a default transform from
 * PixelShaderTransforms. The stdcall entries let native Direct2D code construct the effect
 * instance. The operand order differs between the two constant shaders: one divides the input by
 * the constant, the other divides the constant by the input.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    internal readonly partial struct ModulusInputInputShader
        : IPixelShader<ModulusInputInputShader>
    {
        /// <summary>
        /// Unmanaged callback for native code; CreateEffectUnsafe writes the new effect into
        /// effectImpl and returns its status as an int.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateTwoInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ModulusInputInputShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(
        D2D1CompileOptions.PackMatrixRowMajor
        | D2D1CompileOptions.OptimizationLevel3
        | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ModulusInputValueShader
        : IValue2Shader<ModulusInputValueShader>
    {
        /// <summary>
        /// Divisor applied to every pixel; each of the four channels uses its own component.
        /// </summary>
        private readonly Float4 value2;

        static ModulusInputValueShader IValue2Shader<ModulusInputValueShader>.Create(Float4 value2)
        {
            return new ModulusInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<ModulusInputValueShader>.CreateTransform(in ModulusInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault<ModulusInputValueShader>(in shader);
        }

        public Float4 Execute()
        {
            // The input is sampled at the output position (simple input with point filtering), so
            // a pixel (5,7,2,1) with value2 (4,4,4,4) gives (1,3,2,1).
            return D2D.GetInput(0) % this.value2;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateValueInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ModulusInputValueShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(
        D2D1CompileOptions.PackMatrixRowMajor
        | D2D1CompileOptions.OptimizationLevel3
        | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ModulusValueInputShader
    : IValue1Shader<ModulusValueInputShader>
    {
        private readonly Float4 value1;

        static ModulusValueInputShader IValue1Shader<ModulusValueInputShader>.Create(Float4 value1)
        {
            return new ModulusValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<ModulusValueInputShader>.CreateTransform(in ModulusValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault<ModulusValueInputShader>(in shader);
        }

        public Float4 Execute()
        {
            // Operands are reversed here: the constant is the dividend and the pixel is the
            // divisor.
            return this.value1 % D2D.GetInput(0);
        }
    }
}
