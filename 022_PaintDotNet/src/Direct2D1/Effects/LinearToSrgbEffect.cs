namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Encodes linear colour with the sRGB transfer curve (the shaders of ConvertGammaEffect, with no custom exponent); alpha is kept.
/// AlphaMode tells whether the input's colour is premultiplied (divided by alpha around the curve)
/// or straight.
/// </summary>
public sealed class LinearToSrgbEffect
    : CustomEffect<LinearToSrgbEffect.Props>
{
    public LinearToSrgbEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(LinearToSrgbAlphaMode.Premultiplied);

        protected internal override string GetDisplayName() => "Linear to sRGB";
        protected internal override string GetCategory() => EffectCategories.Color;
        protected internal override string GetDescription() => "Converts an image from linear gamma to sRGB.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<LinearToSrgbAlphaMode> AlphaMode => CreateEnumPropertyAccessor<LinearToSrgbAlphaMode>(0, alphaModeSpec);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private ITransformNode? transform;
        private LinearToSrgbAlphaMode? graphAlphaMode;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            Properties.AlphaMode.SetValue(LinearToSrgbAlphaMode.Premultiplied);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            LinearToSrgbAlphaMode alphaMode = Properties.AlphaMode.GetValue();
            if (alphaMode != this.graphAlphaMode)
            {
                ITransformNode newTransform = alphaMode switch
                {
                    LinearToSrgbAlphaMode.Premultiplied => new PixelShaderTransform<ConvertGammaEffect.LinearToSrgbPremultipliedShader>(EffectContext, new ConvertGammaEffect.LinearToSrgbPremultipliedShader(1.0f)),
                    LinearToSrgbAlphaMode.Straight => new PixelShaderTransform<ConvertGammaEffect.LinearToSrgbStraightShader>(EffectContext, new ConvertGammaEffect.LinearToSrgbStraightShader(1.0f)),
                    _ => throw ExceptionUtil.InvalidEnumArgumentException(alphaMode, nameof(alphaMode)),
                };

                TransformGraph.SetSingleTransformNode(newTransform);
                DisposableUtil.Free(ref this.transform);
                this.transform = newTransform;
                this.graphAlphaMode = alphaMode;
            }

            base.OnPrepareForRender(changeType);
        }
    }
}
