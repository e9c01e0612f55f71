/*
 * Props stores four properties with defaults, with a 0 to 250 range on the standard deviation.
 * Impl creates three helper effects once, at initialization, and adds all three as graph nodes. At
 * each render preparation it copies the clamped settings into the inner blur and wires the nodes:
 * premultiply, blur, unpremultiply for straight input, or the blur alone otherwise. Either way,
 * the inner blur works on premultiplied colour.
 */
using System;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Gaussian blur that also takes straight-alpha input: Direct2D's Gaussian blur, with the image
/// premultiplied before it and unpremultiplied after it when the alpha mode is straight.
/// </summary>
public sealed class GaussianBlurEffect2
    : CustomEffect<GaussianBlurEffect2.Props>
{
    /// <summary>
    /// The largest standard deviation the blur takes, the same bound as GaussianBlurConvolutionEffect's.
    /// </summary>
    public static float StandardDeviationMax => 250.0f;

    public GaussianBlurEffect2(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Gaussian Blur 2";
        protected internal override string GetCategory() => EffectCategories.Filter;
        protected internal override string GetDescription() => "Blurs an image with a Gaussian kernel. Supports straight alpha format.";

        /// <summary>
        /// Default 3, range 0 to StandardDeviationMax; OnPrepareForRender also clamps to the same
        /// range.
        /// </summary>
        private static readonly EffectPropertyValueSpec standardDeviationSpec = new(3.0f, 0.0f, StandardDeviationMax);

        private static readonly EffectPropertyValueSpec optimizationSpec = new(GaussianBlurOptimization2.Balanced, null, null);

        private static readonly EffectPropertyValueSpec borderModeSpec = new(Direct2D1.BorderMode.Soft, null, null);

        /// <summary>
        /// Premultiplied by default, so a new effect runs the blur alone.
        /// </summary>
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(GaussianBlurAlphaMode2.Premultiplied, null, null);

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> StandardDeviation => CreateFloatPropertyAccessor(0, standardDeviationSpec);

        public EffectPropertyAccessor<GaussianBlurOptimization2> Optimization => CreateEnumPropertyAccessor<GaussianBlurOptimization2>(1, optimizationSpec);

        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(2, borderModeSpec);

        public EffectPropertyAccessor<GaussianBlurAlphaMode2> AlphaMode => CreateEnumPropertyAccessor<GaussianBlurAlphaMode2>(3, alphaModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Made in OnInitialize, reused for every render, and freed in Dispose.
        /// </summary>
        private EffectTransform<PremultiplyEffect2>? premultiply;
        private EffectTransform<GaussianBlurEffect>? blur;
        private EffectTransform<UnPremultiplyEffect2>? unpremultiply;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.premultiply, disposing);
            DisposableUtil.Free(ref this.blur, disposing);
            DisposableUtil.Free(ref this.unpremultiply, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Writes the same defaults as the specs before building the nodes. The connections wait
        /// for OnPrepareForRender, because they depend on AlphaMode.
        /// </summary>
        protected override void OnInitialize()
        {
            this.Properties.StandardDeviation.SetValue(3.0f);
            this.Properties.Optimization.SetValue(GaussianBlurOptimization2.Balanced);
            this.Properties.BorderMode.SetValue(Direct2D1.BorderMode.Soft);
            this.Properties.AlphaMode.SetValue(GaussianBlurAlphaMode2.Premultiplied);

            // Each helper is created from this effect's context and wrapped as a transform, so
            // that it can sit in the graph.
            this.premultiply = new EffectTransform<PremultiplyEffect2>(new(this.EffectContext));
            this.blur = new EffectTransform<GaussianBlurEffect>(new(this.EffectContext));
            this.unpremultiply = new EffectTransform<UnPremultiplyEffect2>(new(this.EffectContext));

            // All three nodes are added once here; later renders only rewire them.
            TransformGraphExtensions.AddNode(this.TransformGraph, this.premultiply);
            TransformGraphExtensions.AddNode(this.TransformGraph, this.blur);
            TransformGraphExtensions.AddNode(this.TransformGraph, this.unpremultiply);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // For example, 300 becomes 250 and -1 becomes 0.
            float standardDeviation = Math.Clamp(this.Properties.StandardDeviation.GetValue(), 0.0f, StandardDeviationMax);
            // Direct2D's blur knows three levels; HighQuality takes its best one.
            GaussianBlurOptimization2 optimization = this.Properties.Optimization.GetValue();
            this.blur!.Effect.Properties.StandardDeviation.SetValue(standardDeviation);
            // Levels below Quality are cast by number, so those members of
            // GaussianBlurOptimization2 must keep the same numbers as GaussianBlurOptimization.
            // Quality and anything above it map to Quality.
            this.blur.Effect.Properties.Optimization.SetValue(
                optimization >= GaussianBlurOptimization2.Quality ? GaussianBlurOptimization.Quality : (GaussianBlurOptimization)(int)optimization);
            this.blur.Effect.Properties.BorderMode.SetValue(this.Properties.BorderMode.GetValue());

            if (this.Properties.AlphaMode.GetValue() == GaussianBlurAlphaMode2.Straight)
            {
                // Blurring straight colour would bleed the colour of transparent pixels into their
                // neighbours, so the blur runs on premultiplied colour.
                TransformGraphExtensions.ConnectToEffectInput(this.TransformGraph, 0, this.premultiply!, 0);
                // Premultiply feeds the blur, the blur feeds unpremultiply, and unpremultiply
                // becomes the output, so the result is straight alpha again, like the input.
                TransformGraphExtensions.ConnectNode(this.TransformGraph, this.premultiply!, this.blur, 0);
                TransformGraphExtensions.ConnectNode(this.TransformGraph, this.blur, this.unpremultiply!, 0);
                TransformGraphExtensions.SetOutputNode(this.TransformGraph, this.unpremultiply!);
            }
            else
            {
                // Premultiplied input already suits the blur, so input 0 goes straight to it and
                // the blur is the output.
                TransformGraphExtensions.ConnectToEffectInput(this.TransformGraph, 0, this.blur, 0);
                TransformGraphExtensions.SetOutputNode(this.TransformGraph, this.blur);
            }

            base.OnPrepareForRender(changeType);
        }
    }
}
