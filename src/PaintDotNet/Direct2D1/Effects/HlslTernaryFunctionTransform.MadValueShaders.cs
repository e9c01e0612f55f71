/*
 * Three Direct2D pixel shaders, each computing a per-pixel multiply-add (a * b + c) on Float4
 * values. Some operands are constants held in fields, and the rest are read from the effect's
 * inputs at the current pixel. Callers build each shader through a static Create on an interface
 * named for which operands are constants. Each shader's transform comes from
 * PixelShaderTransforms.CreateDefault. The first two shaders also expose an unmanaged CreateEffect
 * entry point for Direct2D.
 */
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslTernaryFunctionTransform
    : HlslTransform
{
    /// <summary>
    /// Computes:
    /// <code lang="hlsl">
    /// mad(value1, inputs[0], inputs[1])
    /// </code>
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MadValueInputInputShader
        : IValue1Shader<MadValueInputInputShader>,
          IPixelShader<MadValueInputInputShader>
    {
        /// <summary>
        /// The constant multiplier, applied per channel (alpha included) to every pixel of input 0.
        /// </summary>
        private readonly Float4 value1;

        /// <summary>
        /// A static interface member, so generic code can construct this shader from a single
        /// constant without naming the concrete type.
        /// </summary>
        static MadValueInputInputShader IValue1Shader<MadValueInputInputShader>.Create(Float4 value1) => new(value1);

        static IPixelShaderTransformImpl IPixelShader<MadValueInputInputShader>.CreateTransform(in MadValueInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Mad works componentwise. For example, value1 = (2,2,2,1), input 0 = (0.25,0.5,0.1,1)
            // and input 1 = (0.1,0,0,0) give (0.6,1.0,0.2,1).
            return Hlsl.Mad(this.value1, D2D.GetInput(0), D2D.GetInput(1));
        }

        /// <summary>
        /// The stdcall convention and UnmanagedCallersOnly let a native function pointer to this
        /// method serve as Direct2D's effect factory. The created effect is written through
        /// effectImpl, and the int result is returned to the native caller.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MadValueInputInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes:
    /// <code lang="hlsl">
    /// mad(value1, inputs[0], value3)
    /// </code>
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MadValueInputValueShader
        : IValue1Value3Shader<MadValueInputValueShader>,
          IPixelShader<MadValueInputValueShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value3;

        static MadValueInputValueShader IValue1Value3Shader<MadValueInputValueShader>.Create(Float4 value1, Float4 value3) => new(value1, value3);

        static IPixelShaderTransformImpl IPixelShader<MadValueInputValueShader>.CreateTransform(in MadValueInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // With value1 = (1,1,1,1), this reduces to input 0 plus the constant offset value3.
            return Hlsl.Mad(this.value1, D2D.GetInput(0), this.value3);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MadValueInputValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes:
    /// <code lang="hlsl">
    /// mad(value1, value2, inputs[0])
    /// </code>
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MadValueValueInputShader
        : IValue1Value2Shader<MadValueValueInputShader>,
          IPixelShader<MadValueValueInputShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static MadValueValueInputShader IValue1Value2Shader<MadValueValueInputShader>.Create(Float4 value1, Float4 value2) => new(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<MadValueValueInputShader>.CreateTransform(in MadValueValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Both factors are constants, so the product is identical for every pixel and only the
            // added input varies. For example, value1 = 0.5 and value2 = 2 in every channel yields
            // input 0 plus 1.
            return Hlsl.Mad(this.value1, this.value2, D2D.GetInput(0));
        }
    }
}
