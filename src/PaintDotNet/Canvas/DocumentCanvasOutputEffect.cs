/*
 * A Direct2D custom effect that turns a rendered image into canvas output by optionally converting
 * it from an input color context to an output color context and clamping it, with alpha
 * conversions around those steps. Props exposes one image input and five indexed properties. Each
 * time the effect prepares to render, Impl reads those properties, builds a linear chain of
 * transforms and wires it into the transform graph. Transforms are created on first need, reused
 * across renders and released in Dispose.
 */
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Canvas
{
    internal sealed class DocumentCanvasOutputEffect
        : CustomEffect<DocumentCanvasOutputEffect.Props>
    {
        public DocumentCanvasOutputEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Each accessor reads and writes the property slot whose index it passes, so two accessors
        /// must never share an index.
        /// </summary>
        public sealed class Props : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl() => new Impl();

            public EffectInputAccessor Input
                => CreateInputAccessor(0);

            public EffectPropertyAccessor<IDeviceColorContext?> InputColorContext
                => CreateColorContextPropertyAccessor(0);

            public EffectPropertyAccessor<ColorManagementAlphaMode> InputAlphaMode
                => CreateEnumPropertyAccessor<ColorManagementAlphaMode>(1);

            public EffectPropertyAccessor<IDeviceColorContext?> OutputColorContext
                => CreateColorContextPropertyAccessor(2);

            public EffectPropertyAccessor<ColorManagementAlphaMode> OutputAlphaMode
                => CreateEnumPropertyAccessor<ColorManagementAlphaMode>(3);

            public EffectPropertyAccessor<bool> ClampOutput
                => CreateBooleanPropertyAccessor(4);
        }

        private sealed class Impl : CustomEffectImpl<Props>
        {
            private IDeviceColorContext? srgbColorContext;
            private IDeviceColorContext? scRgbColorContext;
            /// <summary>
            /// These transforms are created only when a render first needs them, then kept; a later
            /// render that skips one leaves it allocated but out of the graph.
            /// </summary>
            private EffectTransform<ConvertAlphaEffect>? convertFromInputAlpha;
            private EffectTransform<ColorManagementEffect>? convertToOutputColor;
            private EffectTransform<ClampEffect>? clamp;
            private EffectTransform<ConvertAlphaEffect>? convertToOutputAlpha;

            public Impl()
            {
            }

            /// <summary>
            /// Each cached transform and color context is released before the base class cleans up,
            /// with the same disposing flag passed through.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.srgbColorContext, disposing);
                DisposableUtil.Free(ref this.scRgbColorContext, disposing);
                DisposableUtil.Free(ref this.convertFromInputAlpha, disposing);
                DisposableUtil.Free(ref this.convertToOutputColor, disposing);
                DisposableUtil.Free(ref this.clamp, disposing);
                DisposableUtil.Free(ref this.convertToOutputAlpha, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// By default, input and output are both premultiplied with no color contexts, and
            /// clamping is off.
            /// </summary>
            protected override void OnInitialize()
            {
                this.Properties.InputColorContext.SetValue(null);
                this.Properties.InputAlphaMode.SetValue(ColorManagementAlphaMode.Premultiplied);

                this.Properties.OutputColorContext.SetValue(null);
                this.Properties.OutputAlphaMode.SetValue(ColorManagementAlphaMode.Premultiplied);

                this.Properties.ClampOutput.SetValue(false);

                base.OnInitialize();
            }

            /// <summary>
            /// The color contexts returned by GetValue are held in using declarations, so these
            /// references are released when the method returns.
            /// </summary>
            protected override void OnPrepareForRender(ChangeType changeType)
            {
                using IDeviceColorContext? inputColorContext = this.Properties.InputColorContext.GetValue();
                ColorManagementAlphaMode inputAlphaMode = this.Properties.InputAlphaMode.GetValue();
                using IDeviceColorContext? outputColorContext = this.Properties.OutputColorContext.GetValue();
                ColorManagementAlphaMode outputAlphaMode = this.Properties.OutputAlphaMode.GetValue();
                bool clampOutput = this.Properties.ClampOutput.GetValue();

                using PooledArrayList<IEffectTransform> stages = PooledArrayList<IEffectTransform>.Get(10);

                // The color conversion stage is skipped only when the two contexts are known to be
                // equal.
                if (!inputColorContext.IsDefinitelyEqualTo(outputColorContext))
                {
                    // Straight alpha because hardware should do the conversion to premultiplied after input and color conversion
                    this.convertToOutputColor ??= new EffectTransform<ColorManagementEffect>(new ColorManagementEffect(this.EffectContext), true);
                    this.convertToOutputColor.Effect.Properties.SourceColorContext.SetValue(inputColorContext);
                    this.convertToOutputColor.Effect.Properties.DestinationColorContext.SetValue(outputColorContext);
                    this.convertToOutputColor.Effect.Properties.AlphaMode.SetValue(ColorManagementAlphaMode.Straight);

                    stages.Add(this.convertToOutputColor);
                }

                if (clampOutput)
                {
                    // Clamping uses straight alpha so it matches the color stage and the alpha
                    // conversions placed around the chain.
                    this.clamp ??= new EffectTransform<ClampEffect>(new ClampEffect(this.EffectContext), true);
                    this.clamp.Effect.Properties.AlphaMode.SetValue(ClampAlphaMode.Straight);
                    stages.Add(this.clamp);
                }

                // The stages above work on straight alpha, so convert the input to it and the result back
                // to the output's alpha mode, unless those are already straight alpha.
                if (stages.Count > 0)
                {
                    this.convertFromInputAlpha ??= new EffectTransform<ConvertAlphaEffect>(new ConvertAlphaEffect(this.EffectContext), true);
                    // For example, with a premultiplied input, a straight output and only clamping
                    // enabled, the chain becomes Unpremultiply, Clamp, Passthrough.
                    this.convertFromInputAlpha.Effect.Properties.Mode.SetValue(
                        inputAlphaMode == ColorManagementAlphaMode.Straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.Unpremultiply);

                    // Inserting at index 0 makes the unpremultiply step run before the color and
                    // clamp stages.
                    stages.Insert(0, this.convertFromInputAlpha);

                    this.convertToOutputAlpha ??= new EffectTransform<ConvertAlphaEffect>(new ConvertAlphaEffect(this.EffectContext), true);
                    this.convertToOutputAlpha.Effect.Properties.Mode.SetValue(
                        outputAlphaMode == ColorManagementAlphaMode.Straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.Premultiply);

                    stages.Add(this.convertToOutputAlpha);
                }

                // The graph is cleared on every render because the set of stages can change
                // between renders.
                this.TransformGraph.Clear();

                if (stages.Count == 0)
                {
                    // With no stages, effect input 0 goes straight to the output and no nodes are
                    // added.
                    this.TransformGraph.SetPassthroughGraph(0);
                }
                else
                {
                    foreach (IEffectTransform stage in stages)
                    {
                        this.TransformGraph.AddNode(stage);
                    }

                    // Effect input 0 feeds the first stage, each stage's output feeds input 0 of
                    // the next one, and the last stage becomes the graph output.
                    this.TransformGraph.ConnectToEffectInput(0, stages[0], 0);

                    for (int i = 1; i < stages.Count; ++i)
                    {
                        this.TransformGraph.ConnectNode(stages[i - 1], stages[i], 0);
                    }

                    this.TransformGraph.SetOutputNode(stages[stages.Count - 1]);
                }

                // The base call runs only after the new graph is complete.
                base.OnPrepareForRender(changeType);
            }
        }
    }
}
