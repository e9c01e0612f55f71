/*
 * Wraps an inner ColorManagementEffect as a switchable node in a custom effect's transform graph.
 * Impl creates the inner effect once. On each prepare, Impl either forwards the two colour
 * contexts to it and makes it the graph's only node, or replaces the graph with a passthrough of
 * input 0.
 */
namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's colour management effect (ColorManagementEffect) that can be switched off: while
/// Enabled is false, or while either colour context is unset, it passes its input through unchanged, so a
/// chain can keep the node in place whether or not a conversion is wanted.
/// </summary>
internal sealed class ColorManagementEffect2
    : CustomEffect<ColorManagementEffect2.Props>
{
    public ColorManagementEffect2(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec enabledSpec = new(true);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Source => CreateInputAccessor(0);

        /// <summary>
        /// Indices 0 to 2 are this effect's own; Impl copies the contexts onto the inner effect,
        /// whose source and destination contexts sit at its indices 0 and 2.
        /// </summary>
        public EffectPropertyAccessor<IDeviceColorContext?> SourceColorContext => CreateColorContextPropertyAccessor(0);

        public EffectPropertyAccessor<IDeviceColorContext?> DestinationColorContext => CreateColorContextPropertyAccessor(1);

        public EffectPropertyAccessor<bool> Enabled => CreateBooleanPropertyAccessor(2, enabledSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private EffectTransform<ColorManagementEffect>? colorManagement;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.colorManagement, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // The inner effect is built on this effect's own context and is held for the lifetime
            // of Impl; Dispose frees it.
            this.colorManagement = new EffectTransform<ColorManagementEffect>(new ColorManagementEffect(EffectContext), true);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            using IDeviceColorContext? sourceColorContext = Properties.SourceColorContext.GetValue();
            using IDeviceColorContext? destinationColorContext = Properties.DestinationColorContext.GetValue();

            // Both contexts are fetched before the test and disposed by their using declarations
            // when this method returns, whichever branch runs.
            if (!Properties.Enabled.GetValue() || sourceColorContext is null || destinationColorContext is null)
            {
                TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                // Only the colour contexts are forwarded; the inner effect's rendering intents,
                // alpha mode and quality keep the values they already had.
                this.colorManagement!.Effect.Properties.SourceColorContext.SetValue(sourceColorContext);
                this.colorManagement.Effect.Properties.DestinationColorContext.SetValue(destinationColorContext);
                TransformGraph.SetSingleTransformNode(this.colorManagement.Transform);
            }

            base.OnPrepareForRender(changeType);
        }
    }
}
