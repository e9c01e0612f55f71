/*
 * Per-channel clamp, lerp and smoothstep shaders for every split of the three operands between
 * sampled inputs and constants. In each name the Input and Value words follow operand order.
 * Inputs are numbered 0, 1, 2 in the order they appear, while a constant keeps its operand
 * position in its field name, so ClampInputValueInputShader clamps input 0 between value2 and
 * input 1. Structs with inputs use simple point-sampled inputs, trivial sampling and
 * PixelShaderTransforms.CreateDefault, while the all-constant ones declare no input and use
 * CreateOutputOnly. Each struct has an IValue Create method for generic callers and a stdcall
 * CreateEffect factory for Direct2D.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslTernaryFunctionTransform
{
    /// <summary>
    /// Computes <c>clamp(inputs[0], inputs[1], inputs[2])</c> per channel.
    /// </summary>
    [D2DInputCount(3)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(2), D2DInputDescription(2, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ClampInputInputInputShader
        : IPixelShader<ClampInputInputInputShader>
    {
        /// <summary>
        /// All three operands come from inputs, so there are no fields and no Create method. This
        /// member only supplies the Direct2D transform.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<ClampInputInputInputShader>.CreateTransform(in ClampInputInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // The bounds vary per pixel. Example: input 0 = 1.2, input 1 = 0 and input 2 = 1 give
            // 1, and input 0 = -0.3 with the same bounds gives 0.
            return Hlsl.Clamp(D2D.GetInput(0), D2D.GetInput(1), D2D.GetInput(2));
        }

        /// <summary>
        /// Native stdcall factory that Direct2D calls to create this effect. effectImpl goes
        /// straight to CreateEffectUnsafe, and its HRESULT is returned.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ClampInputInputInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>clamp(inputs[0], inputs[1], value3)</c> per channel.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ClampInputInputValueShader
        : IValue3Shader<ClampInputInputValueShader>,
          IPixelShader<ClampInputInputValueShader>
    {
        /// <summary>
        /// Upper bound, the same for every pixel. The lower bound comes from input 1.
        /// </summary>
        private readonly Float4 value3;

        /// <summary>
        /// Generic code supplies only the upper bound, because both other operands are sampled.
        /// </summary>
        static ClampInputInputValueShader IValue3Shader<ClampInputInputValueShader>.Create(Float4 value3) => new(value3);

        static IPixelShaderTransformImpl IPixelShader<ClampInputInputValueShader>.CreateTransform(in ClampInputInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: texel 0.9, input 1 = 0.2 and value3 0.75 give 0.75, while texel 0.1 gives
            // 0.2.
            return Hlsl.Clamp(D2D.GetInput(0), D2D.GetInput(1), this.value3);
        }

        /// <summary>
        /// Same native factory pattern as ClampInputInputInputShader.CreateEffect, for this shader
        /// type.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ClampInputInputValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>clamp(inputs[0], value2, inputs[1])</c> per channel.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ClampInputValueInputShader
        : IValue2Shader<ClampInputValueInputShader>,
          IPixelShader<ClampInputValueInputShader>
    {
        /// <summary>
        /// Constant lower bound. The upper bound is input 1, which is the third operand despite its
        /// index.
        /// </summary>
        private readonly Float4 value2;

        static ClampInputValueInputShader IValue2Shader<ClampInputValueInputShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<ClampInputValueInputShader>.CreateTransform(in ClampInputValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: texel 0.05, value2 0.1 and input 1 = 0.8 give 0.1.
            return Hlsl.Clamp(D2D.GetInput(0), this.value2, D2D.GetInput(1));
        }

        /// <summary>
        /// Direct2D calls this stdcall factory to create the effect, and the int it returns comes
        /// straight from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ClampInputValueInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>clamp(inputs[0], value2, value3)</c> per channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ClampInputValueValueShader
        : IValue2Value3Shader<ClampInputValueValueShader>,
          IPixelShader<ClampInputValueValueShader>
    {
        /// <summary>
        /// Lower bound, shared by every pixel.
        /// </summary>
        private readonly Float4 value2;
        /// <summary>
        /// Upper bound, shared by every pixel.
        /// </summary>
        private readonly Float4 value3;

        /// <summary>
        /// The first argument becomes value2, the lower bound, and the second becomes value3, the
        /// upper bound.
        /// </summary>
        static ClampInputValueValueShader IValue2Value3Shader<ClampInputValueValueShader>.Create(Float4 value2, Float4 value3) => new(value2, value3);

        static IPixelShaderTransformImpl IPixelShader<ClampInputValueValueShader>.CreateTransform(in ClampInputValueValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // With value2 (0, 0, 0, 0) and value3 (1, 1, 1, 1) this acts as saturate: texel (1.5,
            // -0.2, 0.5, 1) gives (1, 0, 0.5, 1).
            return Hlsl.Clamp(D2D.GetInput(0), this.value2, this.value3);
        }

        /// <summary>
        /// Native factory. effectImpl is handed to CreateEffectUnsafe unchanged.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ClampInputValueValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>clamp(value1, inputs[0], inputs[1])</c> per channel.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ClampValueInputInputShader
        : IValue1Shader<ClampValueInputInputShader>,
          IPixelShader<ClampValueInputInputShader>
    {
        /// <summary>
        /// The value being clamped. It is constant, so only the bounds vary per pixel.
        /// </summary>
        private readonly Float4 value1;

        static ClampValueInputInputShader IValue1Shader<ClampValueInputInputShader>.Create(Float4 value1) => new(value1);

        static IPixelShaderTransformImpl IPixelShader<ClampValueInputInputShader>.CreateTransform(in ClampValueInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: value1 0.5 with input 0 = 0.6 and input 1 = 0.9 gives 0.6, so the output
            // follows whichever bound value1 falls outside of.
            return Hlsl.Clamp(this.value1, D2D.GetInput(0), D2D.GetInput(1));
        }

        /// <summary>
        /// Stdcall factory for ClampValueInputInputShader, with the same contract as the other
        /// CreateEffect methods here.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ClampValueInputInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>clamp(value1, inputs[0], value3)</c> per channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ClampValueInputValueShader
        : IValue1Value3Shader<ClampValueInputValueShader>,
          IPixelShader<ClampValueInputValueShader>
    {
        /// <summary>
        /// Constant value to clamp.
        /// </summary>
        private readonly Float4 value1;
        /// <summary>
        /// Constant upper bound. The lower bound is input 0.
        /// </summary>
        private readonly Float4 value3;

        /// <summary>
        /// value1 comes first and value3 second, matching the operand order in the name.
        /// </summary>
        static ClampValueInputValueShader IValue1Value3Shader<ClampValueInputValueShader>.Create(Float4 value1, Float4 value3) => new(value1, value3);

        static IPixelShaderTransformImpl IPixelShader<ClampValueInputValueShader>.CreateTransform(in ClampValueInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: value1 0.7 and value3 0.9 give 0.7 where input 0 = 0.4, and 0.8 where input
            // 0 = 0.8.
            return Hlsl.Clamp(this.value1, D2D.GetInput(0), this.value3);
        }

        /// <summary>
        /// Native factory Direct2D calls for this effect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ClampValueInputValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>clamp(value1, value2, inputs[0])</c> per channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ClampValueValueInputShader
        : IValue1Value2Shader<ClampValueValueInputShader>,
          IPixelShader<ClampValueValueInputShader>
    {
        /// <summary>
        /// Constant value to clamp.
        /// </summary>
        private readonly Float4 value1;
        /// <summary>
        /// Constant lower bound. The upper bound comes from input 0.
        /// </summary>
        private readonly Float4 value2;

        static ClampValueValueInputShader IValue1Value2Shader<ClampValueValueInputShader>.Create(Float4 value1, Float4 value2) => new(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<ClampValueValueInputShader>.CreateTransform(in ClampValueValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: value1 0.9 and value2 0.2 give 0.5 where input 0 = 0.5, and 0.9 where input
            // 0 = 1.
            return Hlsl.Clamp(this.value1, this.value2, D2D.GetInput(0));
        }

        /// <summary>
        /// Native factory for ClampValueValueInputShader, returning the HRESULT from
        /// CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ClampValueValueInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>clamp(value1, value2, value3)</c> per channel.
    /// </summary>
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ClampValueValueValueShader
        : IValue1Value2Value3Shader<ClampValueValueValueShader>,
          IPixelShader<ClampValueValueValueShader>
    {
        /// <summary>
        /// The three operands in clamp order: value, lower bound, upper bound.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;
        private readonly Float4 value3;

        /// <summary>
        /// Arguments fill value1, value2 and value3 in the order given.
        /// </summary>
        static ClampValueValueValueShader IValue1Value2Value3Shader<ClampValueValueValueShader>.Create(Float4 value1, Float4 value2, Float4 value3) => new(value1, value2, value3);

        /// <summary>
        /// This shader declares no input, so unlike the shaders with inputs it takes its transform
        /// from CreateOutputOnly rather than CreateDefault.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<ClampValueValueValueShader>.CreateTransform(in ClampValueValueValueShader shader)
            => PixelShaderTransforms.CreateOutputOnly(in shader);

        public Float4 Execute()
        {
            // Every pixel gets the same result. Example: (1.3, 0.5, -1, 0.2) between 0 and 1 gives
            // (1, 0.5, 0, 0.2).
            return Hlsl.Clamp(this.value1, this.value2, this.value3);
        }

        /// <summary>
        /// Native factory for the all-constant clamp effect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ClampValueValueValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>lerp(inputs[0], inputs[1], inputs[2])</c> per channel.
    /// </summary>
    [D2DInputCount(3)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(2), D2DInputDescription(2, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LerpInputInputInputShader
        : IPixelShader<LerpInputInputInputShader>
    {
        /// <summary>
        /// All operands are inputs, so this shader has no fields and no IValue Create method.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<LerpInputInputInputShader>.CreateTransform(in LerpInputInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // lerp(x, y, s) is x + s * (y - x) per channel, and s is not clamped. Between 0.2 and
            // 0.6, input 2 = 0.25 gives 0.3, and input 2 = 1.5 gives 0.8.
            return Hlsl.Lerp(D2D.GetInput(0), D2D.GetInput(1), D2D.GetInput(2));
        }

        /// <summary>
        /// Native stdcall factory for this shader type, called by Direct2D when it creates the
        /// effect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<LerpInputInputInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>lerp(inputs[0], inputs[1], value3)</c> per channel.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LerpInputInputValueShader
        : IValue3Shader<LerpInputInputValueShader>,
          IPixelShader<LerpInputInputValueShader>
    {
        /// <summary>
        /// Blend weight shared by every pixel. A weight of 0 gives input 0 and 1 gives input 1, and
        /// each channel may use its own weight.
        /// </summary>
        private readonly Float4 value3;

        static LerpInputInputValueShader IValue3Shader<LerpInputInputValueShader>.Create(Float4 value3) => new(value3);

        static IPixelShaderTransformImpl IPixelShader<LerpInputInputValueShader>.CreateTransform(in LerpInputInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: value3 (0.5, 0.5, 0.5, 0) blends the color channels halfway and keeps alpha
            // from input 0.
            return Hlsl.Lerp(D2D.GetInput(0), D2D.GetInput(1), this.value3);
        }

        /// <summary>
        /// Native factory for LerpInputInputValueShader.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<LerpInputInputValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>lerp(inputs[0], value2, inputs[1])</c> per channel.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LerpInputValueInputShader
        : IValue2Shader<LerpInputValueInputShader>,
          IPixelShader<LerpInputValueInputShader>
    {
        /// <summary>
        /// Constant end point. The weight comes from input 1, so the blend amount varies per pixel.
        /// </summary>
        private readonly Float4 value2;

        static LerpInputValueInputShader IValue2Shader<LerpInputValueInputShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<LerpInputValueInputShader>.CreateTransform(in LerpInputValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: texel 0.2, value2 1 and input 1 = 0.5 give 0.6. Where input 1 is 0, the
            // texel passes through unchanged.
            return Hlsl.Lerp(D2D.GetInput(0), this.value2, D2D.GetInput(1));
        }

        /// <summary>
        /// Stdcall factory for this effect. effectImpl is passed through unchanged.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<LerpInputValueInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>lerp(inputs[0], value2, value3)</c> per channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LerpInputValueValueShader
        : IValue2Value3Shader<LerpInputValueValueShader>,
          IPixelShader<LerpInputValueValueShader>
    {
        /// <summary>
        /// Constant end point that the texels are pulled toward.
        /// </summary>
        private readonly Float4 value2;
        /// <summary>
        /// Constant weight. A weight of 0 leaves input 0 unchanged, and 1 replaces it with value2.
        /// </summary>
        private readonly Float4 value3;

        /// <summary>
        /// The first argument becomes value2, the end point, and the second becomes value3, the
        /// weight, so swapping them gives a different blend.
        /// </summary>
        static LerpInputValueValueShader IValue2Value3Shader<LerpInputValueValueShader>.Create(Float4 value2, Float4 value3) => new(value2, value3);

        static IPixelShaderTransformImpl IPixelShader<LerpInputValueValueShader>.CreateTransform(in LerpInputValueValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: texel 0.4, value2 0 and value3 0.25 give 0.3.
            return Hlsl.Lerp(D2D.GetInput(0), this.value2, this.value3);
        }

        /// <summary>
        /// Native factory for LerpInputValueValueShader.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<LerpInputValueValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>lerp(value1, inputs[0], inputs[1])</c> per channel.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LerpValueInputInputShader
        : IValue1Shader<LerpValueInputInputShader>,
          IPixelShader<LerpValueInputInputShader>
    {
        /// <summary>
        /// Constant start point. Both the end point and the weight come from inputs.
        /// </summary>
        private readonly Float4 value1;

        static LerpValueInputInputShader IValue1Shader<LerpValueInputInputShader>.Create(Float4 value1) => new(value1);

        static IPixelShaderTransformImpl IPixelShader<LerpValueInputInputShader>.CreateTransform(in LerpValueInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: value1 0, input 0 = 0.8 and input 1 = 0.5 give 0.4, so with value1 at 0 the
            // result is input 0 scaled by input 1.
            return Hlsl.Lerp(this.value1, D2D.GetInput(0), D2D.GetInput(1));
        }

        /// <summary>
        /// Native factory for LerpValueInputInputShader, returning CreateEffectUnsafe's HRESULT.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<LerpValueInputInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>lerp(value1, inputs[0], value3)</c> per channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LerpValueInputValueShader
        : IValue1Value3Shader<LerpValueInputValueShader>,
          IPixelShader<LerpValueInputValueShader>
    {
        /// <summary>
        /// Constant start point. Input 0 is the end point.
        /// </summary>
        private readonly Float4 value1;
        /// <summary>
        /// Constant weight toward input 0.
        /// </summary>
        private readonly Float4 value3;

        static LerpValueInputValueShader IValue1Value3Shader<LerpValueInputValueShader>.Create(Float4 value1, Float4 value3) => new(value1, value3);

        static IPixelShaderTransformImpl IPixelShader<LerpValueInputValueShader>.CreateTransform(in LerpValueInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: value1 1, value3 0.25 and input 0 = 0.2 give 0.8.
            return Hlsl.Lerp(this.value1, D2D.GetInput(0), this.value3);
        }

        /// <summary>
        /// Stdcall factory for this effect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<LerpValueInputValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>lerp(value1, value2, inputs[0])</c> per channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LerpValueValueInputShader
        : IValue1Value2Shader<LerpValueValueInputShader>,
          IPixelShader<LerpValueValueInputShader>
    {
        /// <summary>
        /// Start point, returned where the input 0 weight is 0.
        /// </summary>
        private readonly Float4 value1;
        /// <summary>
        /// End point, returned where the input 0 weight is 1.
        /// </summary>
        private readonly Float4 value2;

        static LerpValueValueInputShader IValue1Value2Shader<LerpValueValueInputShader>.Create(Float4 value1, Float4 value2) => new(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<LerpValueValueInputShader>.CreateTransform(in LerpValueValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Input 0 is mapped onto the range from value1 to value2. Example: value1 0.2, value2
            // 0.6 and input 0 = 0.5 give 0.4.
            return Hlsl.Lerp(this.value1, this.value2, D2D.GetInput(0));
        }

        /// <summary>
        /// Native factory for LerpValueValueInputShader.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<LerpValueValueInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>lerp(value1, value2, value3)</c> per channel.
    /// </summary>
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct LerpValueValueValueShader
        : IValue1Value2Value3Shader<LerpValueValueValueShader>,
          IPixelShader<LerpValueValueValueShader>
    {
        /// <summary>
        /// Start point, end point and weight, in lerp order.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;
        private readonly Float4 value3;

        static LerpValueValueValueShader IValue1Value2Value3Shader<LerpValueValueValueShader>.Create(Float4 value1, Float4 value2, Float4 value3) => new(value1, value2, value3);

        /// <summary>
        /// Like ClampValueValueValueShader, this shader declares no input and takes its transform
        /// from CreateOutputOnly.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<LerpValueValueValueShader>.CreateTransform(in LerpValueValueValueShader shader)
            => PixelShaderTransforms.CreateOutputOnly(in shader);

        public Float4 Execute()
        {
            // Every pixel gets one result. Example: value1 0, value2 1 and value3 0.3 give 0.3.
            return Hlsl.Lerp(this.value1, this.value2, this.value3);
        }

        /// <summary>
        /// Native factory for the all-constant lerp effect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<LerpValueValueValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>smoothstep(inputs[0], inputs[1], inputs[2])</c> per channel.
    /// </summary>
    [D2DInputCount(3)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(2), D2DInputDescription(2, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SmoothStepInputInputInputShader
        : IPixelShader<SmoothStepInputInputInputShader>
    {
        /// <summary>
        /// There are no fields, because both edges and the tested value all come from inputs.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SmoothStepInputInputInputShader>.CreateTransform(in SmoothStepInputInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // HLSL smoothstep(min, max, x) gives 0 at or below min, 1 at or above max, and 3t^2 -
            // 2t^3 in between, with t = (x - min) / (max - min). Example: edges 0 and 1 with input
            // 2 = 0.25 give 0.15625.
            return Hlsl.SmoothStep(D2D.GetInput(0), D2D.GetInput(1), D2D.GetInput(2));
        }

        /// <summary>
        /// Native stdcall factory that Direct2D calls for this effect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SmoothStepInputInputInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>smoothstep(inputs[0], inputs[1], value3)</c> per channel.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SmoothStepInputInputValueShader
        : IValue3Shader<SmoothStepInputInputValueShader>,
          IPixelShader<SmoothStepInputInputValueShader>
    {
        /// <summary>
        /// The value tested against the per-pixel edges taken from input 0 and input 1.
        /// </summary>
        private readonly Float4 value3;

        static SmoothStepInputInputValueShader IValue3Shader<SmoothStepInputInputValueShader>.Create(Float4 value3) => new(value3);

        static IPixelShaderTransformImpl IPixelShader<SmoothStepInputInputValueShader>.CreateTransform(in SmoothStepInputInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: value3 0.5 with input 0 = 0 and input 1 = 1 gives 0.5, and with input 1 =
            // 0.5 it gives 1.
            return Hlsl.SmoothStep(D2D.GetInput(0), D2D.GetInput(1), this.value3);
        }

        /// <summary>
        /// Native factory for SmoothStepInputInputValueShader.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SmoothStepInputInputValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>smoothstep(inputs[0], value2, inputs[1])</c> per channel.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SmoothStepInputValueInputShader
        : IValue2Shader<SmoothStepInputValueInputShader>,
          IPixelShader<SmoothStepInputValueInputShader>
    {
        /// <summary>
        /// Constant upper edge. The lower edge is input 0, and the tested value is input 1.
        /// </summary>
        private readonly Float4 value2;

        static SmoothStepInputValueInputShader IValue2Shader<SmoothStepInputValueInputShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<SmoothStepInputValueInputShader>.CreateTransform(in SmoothStepInputValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: input 0 = 0, value2 1 and input 1 = 0.75 give 0.84375.
            return Hlsl.SmoothStep(D2D.GetInput(0), this.value2, D2D.GetInput(1));
        }

        /// <summary>
        /// Stdcall factory for this effect, returning the HRESULT from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SmoothStepInputValueInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>smoothstep(inputs[0], value2, value3)</c> per channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SmoothStepInputValueValueShader
        : IValue2Value3Shader<SmoothStepInputValueValueShader>,
          IPixelShader<SmoothStepInputValueValueShader>
    {
        /// <summary>
        /// Constant upper edge.
        /// </summary>
        private readonly Float4 value2;
        /// <summary>
        /// Constant value tested against the edges, the same for every pixel.
        /// </summary>
        private readonly Float4 value3;

        /// <summary>
        /// The first argument is the upper edge, value2, and the second is the tested value,
        /// value3.
        /// </summary>
        static SmoothStepInputValueValueShader IValue2Value3Shader<SmoothStepInputValueValueShader>.Create(Float4 value2, Float4 value3) => new(value2, value3);

        static IPixelShaderTransformImpl IPixelShader<SmoothStepInputValueValueShader>.CreateTransform(in SmoothStepInputValueValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Only the lower edge varies per pixel. Example: value2 1 and value3 0.5 give 0.5
            // where input 0 = 0, and 0 wherever input 0 is at or above 0.5.
            return Hlsl.SmoothStep(D2D.GetInput(0), this.value2, this.value3);
        }

        /// <summary>
        /// Native factory for SmoothStepInputValueValueShader.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SmoothStepInputValueValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>smoothstep(value1, inputs[0], inputs[1])</c> per channel.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1), D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SmoothStepValueInputInputShader
        : IValue1Shader<SmoothStepValueInputInputShader>,
          IPixelShader<SmoothStepValueInputInputShader>
    {
        /// <summary>
        /// Constant lower edge. The upper edge is input 0, and the tested value is input 1.
        /// </summary>
        private readonly Float4 value1;

        static SmoothStepValueInputInputShader IValue1Shader<SmoothStepValueInputInputShader>.Create(Float4 value1) => new(value1);

        static IPixelShaderTransformImpl IPixelShader<SmoothStepValueInputInputShader>.CreateTransform(in SmoothStepValueInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: value1 0, input 0 = 0.5 and input 1 = 0.25 give 0.5.
            return Hlsl.SmoothStep(this.value1, D2D.GetInput(0), D2D.GetInput(1));
        }

        /// <summary>
        /// Native factory for SmoothStepValueInputInputShader.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SmoothStepValueInputInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>smoothstep(value1, inputs[0], value3)</c> per channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SmoothStepValueInputValueShader
        : IValue1Value3Shader<SmoothStepValueInputValueShader>,
          IPixelShader<SmoothStepValueInputValueShader>
    {
        /// <summary>
        /// Constant lower edge.
        /// </summary>
        private readonly Float4 value1;
        /// <summary>
        /// Constant tested value. The upper edge comes from input 0.
        /// </summary>
        private readonly Float4 value3;

        static SmoothStepValueInputValueShader IValue1Value3Shader<SmoothStepValueInputValueShader>.Create(Float4 value1, Float4 value3) => new(value1, value3);

        static IPixelShaderTransformImpl IPixelShader<SmoothStepValueInputValueShader>.CreateTransform(in SmoothStepValueInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: value1 0 and value3 0.5 give 0.5 where input 0 = 1, and 1 wherever input 0
            // lies above 0 but no higher than 0.5.
            return Hlsl.SmoothStep(this.value1, D2D.GetInput(0), this.value3);
        }

        /// <summary>
        /// Stdcall factory for this effect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SmoothStepValueInputValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Computes <c>smoothstep(value1, value2, inputs[0])</c> per channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SmoothStepValueValueInputShader
        : IValue1Value2Shader<SmoothStepValueValueInputShader>,
          IPixelShader<SmoothStepValueValueInputShader>
    {
        /// <summary>
        /// Lower edge, shared by every pixel.
        /// </summary>
        private readonly Float4 value1;
        /// <summary>
        /// Upper edge, shared by every pixel.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// value1 is the lower edge and value2 the upper, so passing them in the other order turns
        /// t into 1 - t and reverses the ramp.
        /// </summary>
        static SmoothStepValueValueInputShader IValue1Value2Shader<SmoothStepValueValueInputShader>.Create(Float4 value1, Float4 value2) => new(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<SmoothStepValueValueInputShader>.CreateTransform(in SmoothStepValueValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Input 0 becomes a smooth 0-to-1 ramp between the edges. Example: value1 0.2, value2
            // 0.6 and input 0 = 0.4 give 0.5.
            return Hlsl.SmoothStep(this.value1, this.value2, D2D.GetInput(0));
        }

        /// <summary>
        /// Native factory for SmoothStepValueValueInputShader, returning the HRESULT from
        /// CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SmoothStepValueValueInputShader>(effectImpl);
        }
    }
}
