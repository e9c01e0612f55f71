namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Decodes sRGB colour to linear with the inverse sRGB curve (the shaders of ConvertGammaEffect, with no custom exponent); alpha is kept.
/// AlphaMode tells whether the input's colour is premultiplied (divided by alpha around the curve)
/// or straight.
/// </summary>
public sealed class SrgbToLinearEffect
    : CustomEffect<SrgbToLinearEffect.Props>
{
    public SrgbToLinearEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(SrgbToLinearAlphaMode.Premultiplied);

        protected internal override string GetDisplayName() => "sRGB to Linear";
        protected internal override string GetCategory() => EffectCategories.Color;
        protected internal override string GetDescription() => "Converts an image from sRGB to linear gamma.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<SrgbToLinearAlphaMode> AlphaMode => CreateEnumPropertyAccessor<SrgbToLinearAlphaMode>(0, alphaModeSpec);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private ITransformNode? transform;
        private SrgbToLinearAlphaMode? graphAlphaMode;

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
            Properties.AlphaMode.SetValue(SrgbToLinearAlphaMode.Premultiplied);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            SrgbToLinearAlphaMode alphaMode = Properties.AlphaMode.GetValue();
            if (alphaMode != this.graphAlphaMode)
            {
                ITransformNode newTransform = alphaMode switch
                {
                    SrgbToLinearAlphaMode.Premultiplied => new PixelShaderTransform<ConvertGammaEffect.SrgbToLinearPremultipliedShader>(EffectContext, new ConvertGammaEffect.SrgbToLinearPremultipliedShader(1.0f)),
                    SrgbToLinearAlphaMode.Straight => new PixelShaderTransform<ConvertGammaEffect.SrgbToLinearStraightShader>(EffectContext, new ConvertGammaEffect.SrgbToLinearStraightShader(1.0f)),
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
