using ComputeSharp;
using ComputeSharp.D2D1;
using System;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Converts its input between sRGB and linear gamma (the sRGB transfer curve, per colour
/// channel; alpha is kept). With premultiplied alpha the colour is divided by alpha before the
/// curve and multiplied again after it; with straight alpha the curve is applied directly.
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

        protected override void OnInitialize()
        {
            Properties.Mode.SetValue(ConvertGammaMode.SrgbToLinear);
            Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Premultiplied);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // The shader is chosen again on each render preparation, so a change of mode or alpha
            // mode takes effect.
            var mode = Properties.Mode.GetValue();
            var alphaMode = Properties.AlphaMode.GetValue();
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
                        ? new PixelShaderTransform<SrgbToLinearPremultipliedShader>(EffectContext)
                        : new PixelShaderTransform<SrgbToLinearStraightShader>(EffectContext),
                    ConvertGammaMode.LinearToSrgb => premultiplied
                        ? new PixelShaderTransform<LinearToSrgbPremultipliedShader>(EffectContext)
                        : new PixelShaderTransform<LinearToSrgbStraightShader>(EffectContext),
                    // The custom exponent modes need an exponent, and this effect has no property
                    // for one (no caller sets it).
                    ConvertGammaMode.CustomExponent or ConvertGammaMode.InverseCustomExponent
                        => throw new NotSupportedException($"ConvertGammaMode.{mode} needs an exponent, which this effect does not have"),
                    _ => throw ExceptionUtil.InvalidEnumArgumentException(mode, nameof(mode)),
                };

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

        public EffectPropertyAccessor<ConvertGammaMode> Mode => CreateEnumPropertyAccessor<ConvertGammaMode>(0);

        public EffectPropertyAccessor<ConvertGammaAlphaMode> AlphaMode => CreateEnumPropertyAccessor<ConvertGammaAlphaMode>(1);
    }

    /// <summary>
    /// Divides the colour by alpha (a transparent pixel stays zero), so the curve sees the colour
    /// itself.
    /// </summary>
    private static Float3 Unpremultiply(Float4 color)
    {
        return color.A > 0.0f ? color.RGB / color.A : (Float3)0.0f;
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SrgbToLinearPremultipliedShader : IPixelShader<SrgbToLinearPremultipliedShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SrgbToLinearPremultipliedShader>.CreateTransform(in SrgbToLinearPremultipliedShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            return new Float4(PaintDotNet.Effects.Gpu.HlslHelpers.SrgbToLinear(Unpremultiply(color)) * color.A, color.A);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SrgbToLinearStraightShader : IPixelShader<SrgbToLinearStraightShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SrgbToLinearStraightShader>.CreateTransform(in SrgbToLinearStraightShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            return new Float4(PaintDotNet.Effects.Gpu.HlslHelpers.SrgbToLinear(color.RGB), color.A);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct LinearToSrgbPremultipliedShader : IPixelShader<LinearToSrgbPremultipliedShader>
    {
        static IPixelShaderTransformImpl IPixelShader<LinearToSrgbPremultipliedShader>.CreateTransform(in LinearToSrgbPremultipliedShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            return new Float4(PaintDotNet.Effects.Gpu.HlslHelpers.LinearToSrgb(Unpremultiply(color)) * color.A, color.A);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct LinearToSrgbStraightShader : IPixelShader<LinearToSrgbStraightShader>
    {
        static IPixelShaderTransformImpl IPixelShader<LinearToSrgbStraightShader>.CreateTransform(in LinearToSrgbStraightShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            Float4 color = D2D.GetInput(0);
            return new Float4(PaintDotNet.Effects.Gpu.HlslHelpers.LinearToSrgb(color.RGB), color.A);
        }
    }
}
