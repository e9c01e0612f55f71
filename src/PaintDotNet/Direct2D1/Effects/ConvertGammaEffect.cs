/*
 * Props stores the mode, the alpha mode and the exponent, and Impl reads them at each render
 * preparation. It then puts a single shader node in the transform graph, or a passthrough for
 * Passthrough. Each conversion direction has a premultiplied and a straight shader, while both
 * custom exponent modes share ExponentShader with a flag. The exponent is fixed into the shader
 * struct when it is made, so a new transform is built on every preparation. The shared
 * Unpremultiply helper gives the premultiplied shaders the colour itself.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using System;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Converts its input between sRGB and linear gamma (the sRGB transfer curve, per colour
/// channel; alpha is kept). With premultiplied alpha the colour is divided by alpha before the
/// curve and multiplied again after it; with straight alpha the curve is applied directly.
/// CustomExponent (default 1) raises the linear values to that power: after the curve going to
/// linear, before the inverse curve coming back (the callers' "gamma boost"), and alone in the
/// CustomExponent and InverseCustomExponent modes.
/// </summary>
public sealed class ConvertGammaEffect
    : CustomEffect<ConvertGammaEffect.Props>
{
    public ConvertGammaEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        public Impl()
        {
        }

        /// <summary>
        /// Defaults are sRGB to linear, premultiplied input, and exponent 1 so that no extra power
        /// is applied.
        /// </summary>
        protected override void OnInitialize()
        {
            Properties.Mode.SetValue(ConvertGammaMode.SrgbToLinear);
            Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Premultiplied);
            Properties.CustomExponent.SetValue(1.0f);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // The shader is chosen again on each render preparation, so a change of mode or alpha
            // mode takes effect.
            var mode = Properties.Mode.GetValue();
            var alphaMode = Properties.AlphaMode.GetValue();
            // LinearToSrgb and InverseCustomExponent receive the reciprocal. With exponent 2, a
            // linear 0.5 becomes 0.25 going to linear, and 0.25 raised to 1/2 gives back 0.5
            // coming out.
            float exponent = Properties.CustomExponent.GetValue();
            // The alpha mode is checked even for Passthrough, so an unknown value throws before
            // the passthrough is set.
            bool premultiplied = alphaMode switch
            {
                ConvertGammaAlphaMode.Premultiplied => true,
                ConvertGammaAlphaMode.Straight => false,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(alphaMode, nameof(alphaMode)),
            };

            if (mode == ConvertGammaMode.Passthrough)
            {
                TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                using ITransformNode converter = mode switch
                {
                    ConvertGammaMode.SrgbToLinear => premultiplied
                        ? new PixelShaderTransform<SrgbToLinearPremultipliedShader>(EffectContext, new SrgbToLinearPremultipliedShader(exponent))
                        : new PixelShaderTransform<SrgbToLinearStraightShader>(EffectContext, new SrgbToLinearStraightShader(exponent)),
                    ConvertGammaMode.LinearToSrgb => premultiplied
                        ? new PixelShaderTransform<LinearToSrgbPremultipliedShader>(EffectContext, new LinearToSrgbPremultipliedShader(1.0f / exponent))
                        : new PixelShaderTransform<LinearToSrgbStraightShader>(EffectContext, new LinearToSrgbStraightShader(1.0f / exponent)),
                    ConvertGammaMode.CustomExponent
                        => new PixelShaderTransform<ExponentShader>(EffectContext, new ExponentShader(exponent, premultiplied ? 1 : 0)),
                    ConvertGammaMode.InverseCustomExponent
                        => new PixelShaderTransform<ExponentShader>(EffectContext, new ExponentShader(1.0f / exponent, premultiplied ? 1 : 0)),
                    _ => throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode)),
                };

                // The converter becomes the graph's only node. The using on its declaration then
                // releases this method's reference when the block ends.
                TransformGraph.SetSingleTransformNode(converter);
            }

            base.OnPrepareForRender(changeType);
        }
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return "Convert Gamma";
        }

        protected internal override string GetDescription()
        {
            return "Converts an image between sRGB and linear gamma.";
        }

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Index 0; the Passthrough mode skips the shaders entirely.
        /// </summary>
        public EffectPropertyAccessor<ConvertGammaMode> Mode => CreateEnumPropertyAccessor<ConvertGammaMode>(0);

        public EffectPropertyAccessor<ConvertGammaAlphaMode> AlphaMode => CreateEnumPropertyAccessor<ConvertGammaAlphaMode>(1);

        /// <summary>
        /// The power the linear values are raised to (1 leaves them as they are).
        /// </summary>
        public EffectPropertyAccessor<float> CustomExponent => CreateFloatPropertyAccessor(2);
    }

    /// <summary>
    /// Divides the colour by alpha (a transparent pixel stays zero), so the curve sees the colour
    /// itself.
    /// </summary>
    private static Float3 Unpremultiply(Float4 color)
    {
        // For example, (0.2, 0.1, 0.05) at alpha 0.5 gives (0.4, 0.2, 0.1).
        return color.A > 0.0f ? color.RGB / color.A : (Float3)0.0f;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SrgbToLinearPremultipliedShader : IPixelShader<SrgbToLinearPremultipliedShader>
    {
        /// <summary>
        /// Fixed at construction, which is why Impl builds a new shader whenever it prepares to
        /// render.
        /// </summary>
        private readonly float exponent;

        public SrgbToLinearPremultipliedShader(float exponent)
        {
            this.exponent = exponent;
        }

        static IPixelShaderTransformImpl IPixelShader<SrgbToLinearPremultipliedShader>.CreateTransform(in SrgbToLinearPremultipliedShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            // Unpremultiplies, applies the sRGB curve, raises the result to the exponent, then
            // multiplies by alpha again; alpha itself passes through.
            return new Float4(Hlsl.Pow(PaintDotNet.Effects.Gpu.HlslHelpers.SrgbToLinear(Unpremultiply(color)), (Float3)this.exponent) * color.A, color.A);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SrgbToLinearStraightShader : IPixelShader<SrgbToLinearStraightShader>
    {
        private readonly float exponent;

        public SrgbToLinearStraightShader(float exponent)
        {
            this.exponent = exponent;
        }

        static IPixelShaderTransformImpl IPixelShader<SrgbToLinearStraightShader>.CreateTransform(in SrgbToLinearStraightShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            // Straight colour goes through the curve and then the power directly, and alpha is
            // kept.
            return new Float4(Hlsl.Pow(PaintDotNet.Effects.Gpu.HlslHelpers.SrgbToLinear(color.RGB), (Float3)this.exponent), color.A);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct LinearToSrgbPremultipliedShader : IPixelShader<LinearToSrgbPremultipliedShader>
    {
        private readonly float exponent;

        public LinearToSrgbPremultipliedShader(float exponent)
        {
            this.exponent = exponent;
        }

        static IPixelShaderTransformImpl IPixelShader<LinearToSrgbPremultipliedShader>.CreateTransform(in LinearToSrgbPremultipliedShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            // Applies the power first, with the reciprocal passed in by Impl, then the inverse
            // curve, then premultiplies again. This is the reverse order of the sRGB-to-linear
            // shader.
            return new Float4(PaintDotNet.Effects.Gpu.HlslHelpers.LinearToSrgb(Hlsl.Pow(Unpremultiply(color), (Float3)this.exponent)) * color.A, color.A);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct LinearToSrgbStraightShader : IPixelShader<LinearToSrgbStraightShader>
    {
        private readonly float exponent;

        public LinearToSrgbStraightShader(float exponent)
        {
            this.exponent = exponent;
        }

        static IPixelShaderTransformImpl IPixelShader<LinearToSrgbStraightShader>.CreateTransform(in LinearToSrgbStraightShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            // Negative channels are clamped to 0 before the power, since HLSL pow of a negative
            // base gives NaN.
            return new Float4(PaintDotNet.Effects.Gpu.HlslHelpers.LinearToSrgb(Hlsl.Pow(Hlsl.Max(color.RGB, (Float3)0.0f), (Float3)this.exponent)), color.A);
        }
    }

    /// <summary>
    /// Raises the colour to the given power (the custom exponent modes; the inverse mode passes
    /// the reciprocal).
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct ExponentShader : IPixelShader<ExponentShader>
    {
        private readonly float exponent;
        /// <summary>
        /// Nonzero means premultiplied input; Impl passes 1 or 0.
        /// </summary>
        private readonly int premultiplied;

        public ExponentShader(float exponent, int premultiplied)
        {
            this.exponent = exponent;
            this.premultiplied = premultiplied;
        }

        static IPixelShaderTransformImpl IPixelShader<ExponentShader>.CreateTransform(in ExponentShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            if (this.premultiplied != 0)
            {
                // The power applies to the colour itself, which is then premultiplied again.
                // Exponent 2 on (0.2, 0.1, 0.05, 0.5) gives (0.4, 0.2, 0.1) squared times 0.5,
                // which is (0.08, 0.02, 0.005).
                return new Float4(Hlsl.Pow(Unpremultiply(color), (Float3)this.exponent) * color.A, color.A);
            }

            // For straight input, negatives are clamped to 0 before the power, as in
            // LinearToSrgbStraightShader.
            return new Float4(Hlsl.Pow(Hlsl.Max(color.RGB, (Float3)0.0f), (Float3)this.exponent), color.A);
        }
    }
}
