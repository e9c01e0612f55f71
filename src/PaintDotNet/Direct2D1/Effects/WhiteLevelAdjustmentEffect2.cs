/*
 * A custom Direct2D effect that converts its single input from one color space and white level to
 * another, using sRGB or scRGB. Props exposes the input and four indexed properties. On each
 * render preparation, Impl reads those properties and rewires its transform graph into one of four
 * shapes: passthrough, a lone white level adjustment, a lone color space conversion, or a chain of
 * conversion to scRGB, adjustment, and conversion to the output space. The three transform nodes
 * are made in OnInitialize, the two color contexts on first need, and Dispose frees all five.
 */
namespace PaintDotNet.Direct2D1.Effects;

internal sealed class WhiteLevelAdjustmentEffect2
    : CustomEffect<WhiteLevelAdjustmentEffect2.Props>
{
    public WhiteLevelAdjustmentEffect2(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        /// <summary>
        /// Input 0 is the only effect input, and every graph shape below connects it.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Property indices 0 to 3 are fixed in these accessors; renumbering one would make it read
        /// or write a different property.
        /// </summary>
        public EffectPropertyAccessor<DeviceColorSpace> InputColorSpace => CreateEnumPropertyAccessor<DeviceColorSpace>(0);

        public EffectPropertyAccessor<float> InputWhiteLevel => CreateFloatPropertyAccessor(1);

        public EffectPropertyAccessor<float> OutputWhiteLevel => CreateFloatPropertyAccessor(2);

        public EffectPropertyAccessor<DeviceColorSpace> OutputColorSpace => CreateEnumPropertyAccessor<DeviceColorSpace>(3);

        /// <summary>
        /// Uses the same test as the first branch of OnPrepareForRender, so it is true exactly when
        /// the graph is set to pass input 0 through. White levels are compared by exact float
        /// equality, so 80 and 80.0001 count as different.
        /// </summary>
        public bool IsPassthrough()
        {
            DeviceColorSpace hlslColorSpace = this.InputColorSpace.GetValue();
            float whiteLevelScale = this.InputWhiteLevel.GetValue();
            float displayWhiteLevelScale = this.OutputWhiteLevel.GetValue();
            DeviceColorSpace displayColorSpace = this.OutputColorSpace.GetValue();

            return whiteLevelScale == displayWhiteLevelScale && hlslColorSpace == displayColorSpace;
        }
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        public Impl()
        {
        }

        /// <summary>
        /// Created on first use by the conversion branches and then kept, so later renders reuse
        /// them.
        /// </summary>
        private IDeviceColorContext? srgbColorContext;
        private IDeviceColorContext? scRgbColorContext;

        /// <summary>
        /// When no white level adjustment is needed, only preWlaColorSpaceConvert is used, and it
        /// converts straight from the input space to the output space.
        /// </summary>
        private EffectTransform<ColorManagementEffect>? preWlaColorSpaceConvert;
        private EffectTransform<WhiteLevelAdjustmentEffect>? hdrWhiteLevelAdjust;
        private EffectTransform<ColorManagementEffect>? postWlaColorSpaceConvert;

        protected override void Dispose(bool disposing)
        {
            // Frees each owned resource with the same disposing flag, then lets the base class
            // clean up last.
            DisposableUtil.Free(ref this.srgbColorContext, disposing);
            DisposableUtil.Free(ref this.scRgbColorContext, disposing);
            DisposableUtil.Free(ref this.preWlaColorSpaceConvert, disposing);
            DisposableUtil.Free(ref this.hdrWhiteLevelAdjust, disposing);
            DisposableUtil.Free(ref this.postWlaColorSpaceConvert, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // With these defaults (sRGB in and out, 80 for both white levels), the first render is
            // a passthrough.
            this.Properties.InputColorSpace.SetValue(DeviceColorSpace.Srgb);
            this.Properties.InputWhiteLevel.SetValue(80.0f);
            this.Properties.OutputWhiteLevel.SetValue(80.0f);
            this.Properties.OutputColorSpace.SetValue(DeviceColorSpace.Srgb);

            // All three nodes are created up front; each wiring clears the graph and adds back only
            // the nodes it connects, so no node is created per frame.
            this.preWlaColorSpaceConvert = new EffectTransform<ColorManagementEffect>(new(this.EffectContext));
            this.hdrWhiteLevelAdjust = new EffectTransform<WhiteLevelAdjustmentEffect>(new(this.EffectContext));
            this.postWlaColorSpaceConvert = new EffectTransform<ColorManagementEffect>(new(this.EffectContext));

            // Both conversion nodes run in premultiplied alpha mode; no alpha mode is set on the
            // white level node here.
            this.preWlaColorSpaceConvert.Effect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Premultiplied);

            this.postWlaColorSpaceConvert.Effect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Premultiplied);

            TransformGraphExtensions.AddNode(this.TransformGraph, this.preWlaColorSpaceConvert);
            TransformGraphExtensions.AddNode(this.TransformGraph, this.hdrWhiteLevelAdjust);
            TransformGraphExtensions.AddNode(this.TransformGraph, this.postWlaColorSpaceConvert);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            DeviceColorSpace hlslColorSpace = this.Properties.InputColorSpace.GetValue();
            float whiteLevelScale = this.Properties.InputWhiteLevel.GetValue();
            float displayWhiteLevelScale = this.Properties.OutputWhiteLevel.GetValue();
            DeviceColorSpace displayColorSpace = this.Properties.OutputColorSpace.GetValue();

            // Example: sRGB at 80 in and sRGB at 80 out passes input 0 straight through, and no
            // node or color context is touched.
            if (whiteLevelScale == displayWhiteLevelScale
                && hlslColorSpace == displayColorSpace)
            {
                this.TransformGraph.SetPassthroughGraph(0);
            }
            else if (hlslColorSpace == DeviceColorSpace.ScRgb
                && displayColorSpace == DeviceColorSpace.ScRgb)
            {
                // Example: scRGB at 80 in and scRGB at 200 out. Only the adjustment node runs,
                // with no color context created.
                this.hdrWhiteLevelAdjust!.Effect.Properties.InputWhiteLevel.SetValue(whiteLevelScale);
                this.hdrWhiteLevelAdjust.Effect.Properties.OutputWhiteLevel.SetValue(displayWhiteLevelScale);

                this.TransformGraph.Clear();
                TransformGraphExtensions.AddNode(this.TransformGraph, this.hdrWhiteLevelAdjust);
                TransformGraphExtensions.ConnectToEffectInput(this.TransformGraph, 0, this.hdrWhiteLevelAdjust, 0);
                TransformGraphExtensions.SetOutputNode(this.TransformGraph, this.hdrWhiteLevelAdjust);
            }
            else
            {
                // Reached when the spaces differ, or when both are sRGB with different white
                // levels. Both contexts are made once and reused, even if this frame needs only
                // one.
                this.srgbColorContext ??= this.EffectContext.CreateColorContext(DeviceColorSpace.Srgb);
                this.scRgbColorContext ??= this.EffectContext.CreateColorContext(DeviceColorSpace.ScRgb);

                // Example: sRGB in and scRGB out, both at 80, gives one conversion from the sRGB
                // context to the scRGB context.
                if (whiteLevelScale == displayWhiteLevelScale)
                {
                    // If no white level adjustment, just a HLSL<=>display color space mapping
                    this.TransformGraph.Clear();
                    TransformGraphExtensions.AddNode(this.TransformGraph, this.preWlaColorSpaceConvert!);
                    // Both contexts are set again each time, because the same node is also the
                    // first stage of the three-node chain, where its destination is scRGB.
                    this.preWlaColorSpaceConvert!.Effect.Properties.SourceColorContext.SetValue(hlslColorSpace.Select(this.srgbColorContext, this.scRgbColorContext));
                    this.preWlaColorSpaceConvert.Effect.Properties.DestinationColorContext.SetValue(displayColorSpace.Select(this.srgbColorContext, this.scRgbColorContext));
                    TransformGraphExtensions.ConnectToEffectInput(this.TransformGraph, 0, this.preWlaColorSpaceConvert, 0);
                    TransformGraphExtensions.SetOutputNode(this.TransformGraph, this.preWlaColorSpaceConvert);
                }
                else
                {
                    // If a white level adjustment then need to go HLSL->scRGB->[WLA]->scRGB->displayCs
                    this.TransformGraph.Clear();
                    // Example: sRGB at 80 in and sRGB at 200 out converts sRGB to scRGB, adjusts
                    // 80 to 200, then converts scRGB back to sRGB.
                    TransformGraphExtensions.AddNode(this.TransformGraph, this.preWlaColorSpaceConvert!);
                    TransformGraphExtensions.AddNode(this.TransformGraph, this.hdrWhiteLevelAdjust!);
                    TransformGraphExtensions.AddNode(this.TransformGraph, this.postWlaColorSpaceConvert!);
                    this.preWlaColorSpaceConvert!.Effect.Properties.SourceColorContext.SetValue(hlslColorSpace.Select(this.srgbColorContext, this.scRgbColorContext));
                    this.preWlaColorSpaceConvert.Effect.Properties.DestinationColorContext.SetValue(this.scRgbColorContext);
                    this.hdrWhiteLevelAdjust!.Effect.Properties.InputWhiteLevel.SetValue(whiteLevelScale);
                    this.hdrWhiteLevelAdjust.Effect.Properties.OutputWhiteLevel.SetValue(displayWhiteLevelScale);
                    this.postWlaColorSpaceConvert!.Effect.Properties.SourceColorContext.SetValue(this.scRgbColorContext);
                    this.postWlaColorSpaceConvert.Effect.Properties.DestinationColorContext.SetValue(displayColorSpace.Select(this.srgbColorContext, this.scRgbColorContext));

                    // Input 0 feeds the first conversion, each node feeds input 0 of the next, and
                    // the last conversion becomes the output.
                    TransformGraphExtensions.ConnectToEffectInput(this.TransformGraph, 0, this.preWlaColorSpaceConvert, 0);
                    TransformGraphExtensions.ConnectNode(this.TransformGraph, this.preWlaColorSpaceConvert, this.hdrWhiteLevelAdjust, 0);
                    TransformGraphExtensions.ConnectNode(this.TransformGraph, this.hdrWhiteLevelAdjust, this.postWlaColorSpaceConvert, 0);
                    TransformGraphExtensions.SetOutputNode(this.TransformGraph, this.postWlaColorSpaceConvert);
                }
            }

            // The base call runs only after the graph is wired for this change.
            base.OnPrepareForRender(changeType);
        }
    }
}
