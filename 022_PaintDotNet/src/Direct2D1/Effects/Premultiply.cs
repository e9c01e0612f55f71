namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Converts its input to the alpha form AlphaMode names: Premultiplied multiplies the colour of a
/// straight-alpha image by its alpha, Straight divides a premultiplied image's colour by it (the
/// shaders of ConvertAlphaEffect).
/// </summary>
public sealed class Premultiply
    : CustomEffect<Premultiply.Props>
{
    public Premultiply(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PremultiplyAlphaMode.Premultiplied);

        protected internal override string GetDisplayName() => "Premultiply";
        protected internal override string GetCategory() => EffectCategories.Transparency;
        protected internal override string GetDescription() => "Converts an image to premultiplied or to straight alpha.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<PremultiplyAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PremultiplyAlphaMode>(0, alphaModeSpec);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private ITransformNode? transform;
        private PremultiplyAlphaMode? graphAlphaMode;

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
            Properties.AlphaMode.SetValue(PremultiplyAlphaMode.Premultiplied);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            PremultiplyAlphaMode alphaMode = Properties.AlphaMode.GetValue();
            if (alphaMode != this.graphAlphaMode)
            {
                ITransformNode newTransform = alphaMode switch
                {
                    PremultiplyAlphaMode.Premultiplied => new PixelShaderTransform<ConvertAlphaEffect.Impl.PremultiplyShader>(EffectContext),
                    PremultiplyAlphaMode.Straight => new PixelShaderTransform<ConvertAlphaEffect.Impl.UnpremultiplyShader>(EffectContext),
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
