namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Passes its input through unchanged into an intermediate buffer of the given precision, which
/// Direct2D keeps (caches) between renders when Cached is set: a one-input blend transform that
/// copies its input (source times one, nothing of the cleared destination), whose output buffer
/// and caching an effect may choose.
/// </summary>
internal sealed class PrecisionEffect
    : CustomEffect<PrecisionEffect.Props>
{
    public PrecisionEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec precisionSpec = new(BufferPrecision.Unknown);

        private static readonly EffectPropertyValueSpec cachedSpec = new(false);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Unknown keeps the precision the effect context would choose.
        /// </summary>
        public EffectPropertyAccessor<BufferPrecision> Precision => CreateEnumPropertyAccessor<BufferPrecision>(0, precisionSpec);

        public EffectPropertyAccessor<bool> Cached => CreateBooleanPropertyAccessor(1, cachedSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private IBlendTransform? copyTransform;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.copyTransform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            BlendDescription copy = new(
                BlendOption.One,
                BlendOption.Zero,
                BlendOperation.Add,
                BlendOption.One,
                BlendOption.Zero,
                BlendOperation.Add);

            this.copyTransform = EffectContext.CreateBlendTransform(1, in copy);
            TransformGraph.SetSingleTransformNode(this.copyTransform);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            this.copyTransform!.SetOutputBuffer(Properties.Precision.GetValue(), ChannelDepth.Default);
            this.copyTransform.SetCached(Properties.Cached.GetValue());
            base.OnPrepareForRender(changeType);
        }
    }
}
