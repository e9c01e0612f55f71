/*
 * Builds a GPU soften-portrait filter as a transform graph that splits the input into two branches
 * and mixes them back together. The input is optionally premultiplied, then one branch turns it
 * grayscale and multiplies its red and blue channels by a warmth tint, while the other
 * Gaussian-blurs it and adjusts brightness and contrast. A mix node combines the tinted grayscale
 * (input 0) with the blurred copy (input 1) in premultiplied space, and a final node optionally
 * unpremultiplies the result. OnInitialize wires the nodes once, and OnPrepareForRender pushes the
 * current property values into them before each render.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    using MixMode = PaintDotNet.Direct2D1.Effects.MixMode;

    /// <summary>
    /// Public effect type whose properties are exposed through Props and whose graph is built and
    /// driven by the private Impl class.
    /// </summary>
    public sealed class PdnSoftenPortraitEffect
        : CustomEffect<PdnSoftenPortraitEffect.Props>
    {
        public PdnSoftenPortraitEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Defines the effect's single input, its four properties and their indices, and the
        /// metadata shown for the effect.
        /// </summary>
        public sealed class Props
            : CustomEffectProperties
        {
            /// <summary>
            /// Softness spec with a default of 5 and a range of 0 to 10, matching the clamp applied
            /// in OnPrepareForRender.
            /// </summary>
            private static readonly EffectPropertyValueSpec softnessSpec = new EffectPropertyValueSpec(5f, 0f, 10f);
            /// <summary>
            /// Lighting spec centred on 0 with a range of -0.2 to 0.2; it drives both brightness
            /// and contrast of the blurred branch.
            /// </summary>
            private static readonly EffectPropertyValueSpec lightingSpec = new EffectPropertyValueSpec(0f, -.2f, .2f);
            /// <summary>
            /// Warmth spec with a default of 0.1 and a range of 0 to 0.2, used to shift red up and
            /// blue down by the same amount.
            /// </summary>
            private static readonly EffectPropertyValueSpec warmthSpec = new EffectPropertyValueSpec(0.1f, 0f, .2f);
            /// <summary>
            /// Alpha mode defaults to Premultiplied; choosing Straight turns on the premultiply and
            /// unpremultiply nodes at both ends of the graph.
            /// </summary>
            private static readonly EffectPropertyValueSpec alphaModeSpec = new EffectPropertyValueSpec(PdnSoftenPortraitAlphaMode.Premultiplied, null, null);

            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            protected internal override string GetDisplayName()
            {
                return PdnResources.GetString("SoftenPortraitEffect.Name");
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Photo;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "Softens an image by adding a subtle glow type filter.";
            }

            /// <summary>
            /// Index 0 is the only input, and it is wired into the first premultiply node in
            /// OnInitialize.
            /// </summary>
            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// Property indices 0 to 3 must stay in line with the accessor indices used here,
            /// because Impl reads them back by these accessors.
            /// </summary>
            public EffectPropertyAccessor<float> Softness => CreateFloatPropertyAccessor(0, softnessSpec);

            public EffectPropertyAccessor<float> Lighting => this.CreateFloatPropertyAccessor(1, lightingSpec);

            public EffectPropertyAccessor<float> Warmth => this.CreateFloatPropertyAccessor(2, warmthSpec);

            /// <summary>
            /// Enum property at index 3 that selects whether the input and output are treated as
            /// straight or premultiplied alpha.
            /// </summary>
            public EffectPropertyAccessor<PdnSoftenPortraitAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnSoftenPortraitAlphaMode>(3, alphaModeSpec);
        }

        /// <summary>
        /// Owns every node in the transform graph; each effect field is paired with the transform
        /// node created from it.
        /// </summary>
        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Created and wired in OnInitialize and only read in OnPrepareForRender, which relies
            /// on the null-forgiving operator because initialization must have run first.
            /// </summary>
            private PremultiplyEffect2? premultiplyInputEffect;
            private ITransformNode? premultiplyInputTransform;

            private GaussianBlurEffect? blurEffect;
            private ITransformNode? blurTransform;

            private PdnBrightnessContrastEffect? brightnessContrastEffect;
            private ITransformNode? brightnessContrastTransform;

            private GrayscaleEffect? grayscaleEffect;
            private ITransformNode? grayscaleTransform;

            private UnPremultiplyEffect? unPremultiplyGrayscaleEffect;
            private ITransformNode? unPremultiplyGrayscaleTransform;

            private HlslBinaryOperatorEffect? redBlueAdjustEffect;
            private ITransformNode? redBlueAdjustTransform;

            private PremultiplyEffect? premultiplyRedBlueAdjustEffect;
            private ITransformNode? premultiplyRedBlueAdjustTransform;

            private MixEffect? mixEffect;
            private ITransformNode? mixTransform;

            private UnPremultiplyEffect2? unPremultiplyOutputEffect;
            private ITransformNode? unPremultiplyOutputTransform;

            public Impl()
            {
            }

            /// <summary>
            /// Frees every effect and transform node pair created in OnInitialize before the base
            /// class disposes.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.premultiplyInputEffect, disposing);
                DisposableUtil.Free(ref this.premultiplyInputTransform, disposing);

                DisposableUtil.Free(ref this.blurEffect, disposing);
                DisposableUtil.Free(ref this.blurTransform, disposing);

                DisposableUtil.Free(ref this.brightnessContrastEffect, disposing);
                DisposableUtil.Free(ref this.brightnessContrastTransform, disposing);

                DisposableUtil.Free(ref this.grayscaleEffect, disposing);
                DisposableUtil.Free(ref this.grayscaleTransform, disposing);

                DisposableUtil.Free(ref this.unPremultiplyGrayscaleEffect, disposing);
                DisposableUtil.Free(ref this.unPremultiplyGrayscaleTransform, disposing);

                DisposableUtil.Free(ref this.redBlueAdjustEffect, disposing);
                DisposableUtil.Free(ref this.redBlueAdjustTransform, disposing);

                DisposableUtil.Free(ref this.premultiplyRedBlueAdjustEffect, disposing);
                DisposableUtil.Free(ref this.premultiplyRedBlueAdjustTransform, disposing);

                DisposableUtil.Free(ref this.mixEffect, disposing);
                DisposableUtil.Free(ref this.mixTransform, disposing);

                DisposableUtil.Free(ref this.unPremultiplyOutputEffect, disposing);
                DisposableUtil.Free(ref this.unPremultiplyOutputTransform, disposing);

                base.Dispose(disposing);
            }

            /// <summary>
            /// Writes the default property values, then creates each node, adds it to the graph and
            /// connects it, and finally sets the output node.
            /// </summary>
            protected override void OnInitialize()
            {
                // The defaults written here equal the spec defaults: softness 5, lighting 0,
                // warmth 0.1 and premultiplied alpha.
                EffectPropertyAccessor<float> softnessAccessor = this.Properties.Softness;
                float sigmaPixels = 5.0f;
                softnessAccessor.SetValue(in sigmaPixels);

                EffectPropertyAccessor<float> lightingAccessor = this.Properties.Lighting;
                float lightingPercent = 0f;
                lightingAccessor.SetValue(in lightingPercent);

                EffectPropertyAccessor<float> warmthAccessor = this.Properties.Warmth;
                float warmthPercent = .1f;
                warmthAccessor.SetValue(in warmthPercent);

                EffectPropertyAccessor<PdnSoftenPortraitAlphaMode> alphaModeAccessor = this.Properties.AlphaMode;
                PdnSoftenPortraitAlphaMode alphaMode = PdnSoftenPortraitAlphaMode.Premultiplied;
                alphaModeAccessor.SetValue(in alphaMode);

                this.premultiplyInputEffect = new PremultiplyEffect2(this.EffectContext);
                this.premultiplyInputTransform = this.EffectContext.CreateTransformNodeFromEffect(this.premultiplyInputEffect);
                this.TransformGraph.AddNode(this.premultiplyInputTransform);
                // Effect input 0 feeds this node, and its output is shared by both the grayscale
                // branch and the blur branch.
                this.TransformGraph.ConnectToEffectInput(0, this.premultiplyInputTransform, 0);

                // Grayscale branch: grayscale, unpremultiply, a per-channel multiply, then
                // premultiply again.
                this.grayscaleEffect = new GrayscaleEffect(this.EffectContext);
                this.grayscaleTransform = this.EffectContext.CreateTransformNodeFromEffect(this.grayscaleEffect);
                this.TransformGraph.AddNode(this.grayscaleTransform);
                this.TransformGraph.ConnectNode(this.premultiplyInputTransform, this.grayscaleTransform, 0);

                // Unpremultiplies so that the warmth multiplier acts on straight color values; the
                // result is premultiplied again before the mix, which runs in premultiplied mode.
                this.unPremultiplyGrayscaleEffect = new UnPremultiplyEffect(this.EffectContext);
                this.unPremultiplyGrayscaleTransform = this.EffectContext.CreateTransformNodeFromEffect(this.unPremultiplyGrayscaleEffect);
                this.TransformGraph.AddNode(this.unPremultiplyGrayscaleTransform);
                this.TransformGraph.ConnectNode(this.grayscaleTransform, this.unPremultiplyGrayscaleTransform, 0);

                // Configured as a multiply between parameter 0 (the incoming image) and parameter
                // 1, whose Value2 vector holds the warmth multipliers set in OnPrepareForRender.
                this.redBlueAdjustEffect = new HlslBinaryOperatorEffect(this.EffectContext);
                this.redBlueAdjustTransform = this.EffectContext.CreateTransformNodeFromEffect(this.redBlueAdjustEffect);

                EffectPropertyAccessor<HlslEffectParameter> parameter1Accessor0 = this.redBlueAdjustEffect.Properties.Parameter1;
                HlslEffectParameter parameter0 = HlslEffectParameter.Parameter0;
                parameter1Accessor0.SetValue(in parameter0);

                EffectPropertyAccessor<HlslBinaryOperator> operatorAccessor = this.redBlueAdjustEffect.Properties.Operator;
                HlslBinaryOperator hlslOperator = HlslBinaryOperator.Multiply;
                operatorAccessor.SetValue(in hlslOperator);

                EffectPropertyAccessor<HlslEffectParameter> parameter1Accessor1 = this.redBlueAdjustEffect.Properties.Parameter2;
                HlslEffectParameter parameter1 = HlslEffectParameter.Parameter1;
                parameter1Accessor1.SetValue(in parameter1);

                this.TransformGraph.AddNode(this.redBlueAdjustTransform);
                this.TransformGraph.ConnectNode(this.unPremultiplyGrayscaleTransform, this.redBlueAdjustTransform, 0);

                // Restores premultiplied alpha so the tinted grayscale matches the premultiplied
                // mix mode.
                this.premultiplyRedBlueAdjustEffect = new PremultiplyEffect(this.EffectContext);
                this.premultiplyRedBlueAdjustTransform = this.EffectContext.CreateTransformNodeFromEffect(this.premultiplyRedBlueAdjustEffect);
                this.TransformGraph.AddNode(this.premultiplyRedBlueAdjustTransform);
                this.TransformGraph.ConnectNode(this.redBlueAdjustTransform, this.premultiplyRedBlueAdjustTransform, 0);

                // Blur branch, fed from the same premultiplied input node as the grayscale branch.
                this.blurEffect = new GaussianBlurEffect(this.EffectContext);
                this.blurTransform = this.EffectContext.CreateTransformNodeFromEffect(this.blurEffect);
                this.TransformGraph.AddNode(this.blurTransform);
                this.TransformGraph.ConnectNode(this.premultiplyInputTransform, this.blurTransform, 0);

                // Applies the lighting adjustment to the blurred image only.
                this.brightnessContrastEffect = new PdnBrightnessContrastEffect(this.EffectContext);
                this.brightnessContrastTransform = this.EffectContext.CreateTransformNodeFromEffect(this.brightnessContrastEffect);
                this.TransformGraph.AddNode(this.brightnessContrastTransform);
                this.TransformGraph.ConnectNode(this.blurTransform, this.brightnessContrastTransform, 0);

                // Mix input 0 is the tinted grayscale and input 1 is the brightened blur; swapping
                // the connections would change which image acts as the base.
                this.mixEffect = new MixEffect(this.EffectContext);
                this.mixTransform = this.EffectContext.CreateTransformNodeFromEffect(this.mixEffect);
                this.TransformGraph.AddNode(this.mixTransform);
                this.TransformGraph.ConnectNode(this.premultiplyRedBlueAdjustTransform, this.mixTransform, 0);
                this.TransformGraph.ConnectNode(this.brightnessContrastTransform, this.mixTransform, 1);

                // Last node in the graph; it is enabled only for straight alpha, so the output
                // returns to the same alpha form as the input.
                this.unPremultiplyOutputEffect = new UnPremultiplyEffect2(this.EffectContext);
                this.unPremultiplyOutputTransform = this.EffectContext.CreateTransformNodeFromEffect(this.unPremultiplyOutputEffect);
                this.TransformGraph.AddNode(this.unPremultiplyOutputTransform);
                this.TransformGraph.ConnectNode(this.mixTransform, this.unPremultiplyOutputTransform, 0);

                this.TransformGraph.SetOutputNode(this.unPremultiplyOutputTransform);
                base.OnInitialize();
            }

            /// <summary>
            /// Reads and clamps each property, then pushes derived values into the nodes; this runs
            /// before rendering, so property changes take effect here rather than in OnInitialize.
            /// </summary>
            protected override void OnPrepareForRender(ChangeType changeType)
            {
                EffectPropertyAccessor<float> softnessAccessor = this.Properties.Softness;
                float softnessValue = softnessAccessor.GetValue();
                // Clamping repeats the spec ranges, so out-of-range values set directly are held
                // within them, for example 12 becomes 10.
                float sigmaPixels = Math.Clamp(softnessValue, 0, 10);

                EffectPropertyAccessor<float> lightingAccessor = this.Properties.Lighting;
                float lightingValue = lightingAccessor.GetValue();
                float lightingPercent = Math.Clamp(lightingValue, -.2f, .2f);

                EffectPropertyAccessor<float> warmthAccessor = this.Properties.Warmth;
                float warmthValue = warmthAccessor.GetValue();
                float warmthPercent = Math.Clamp(warmthValue, 0, 0.2f);

                EffectPropertyAccessor<PdnSoftenPortraitAlphaMode> alphaModeAccessor = this.Properties.AlphaMode;
                PdnSoftenPortraitAlphaMode alphaMode = alphaModeAccessor.GetValue();

                // For premultiplied input this node is turned off, because the data already has
                // the form the rest of the graph expects.
                EffectPropertyAccessor<bool> premultiplyEnabledAccessor = this.premultiplyInputEffect!.Properties.Enabled!;
                bool premultiplyInputEnabled = alphaMode == PdnSoftenPortraitAlphaMode.Straight;
                premultiplyEnabledAccessor.SetValue(in premultiplyInputEnabled);

                // With the default softness of 5 the radius is 5 × 3 × 1.25 = 18.75 pixels, the
                // maximum softness of 10 gives 37.5, and a softness of 0 gives a radius of 0.
                float radiusPixels = sigmaPixels * 3f * 1.25f; // Multiply by 3 to match the old CPU effect. Mult by 1.25 to account for old CPU kernel performing weighted averaging instead of gaussian distribution summing (the latter includes less neighboring pixels).
                EffectPropertyAccessor<float> standardDeviationAccessor = this.blurEffect!.Properties.StandardDeviation!;
                // Converts the pixel radius into the standard deviation that the Gaussian blur
                // property expects.
                float standardDeviation = StandardDeviation.FromRadius(radiusPixels);
                standardDeviationAccessor.SetValue(in standardDeviation);

                EffectPropertyAccessor<GaussianBlurOptimization> optimizationAccessor = this.blurEffect.Properties.Optimization!;
                GaussianBlurOptimization gaussianBlurOptimization = GaussianBlurOptimization.Quality;
                optimizationAccessor.SetValue(in gaussianBlurOptimization);

                EffectPropertyAccessor<BorderMode> borderModeAccessor = this.blurEffect.Properties.BorderMode!;
                // A hard border mode is used for the blur at the image edges.
                BorderMode borderMode = BorderMode.Hard;
                borderModeAccessor.SetValue(in borderMode);

                EffectPropertyAccessor<float> brightnessAccessor = this.brightnessContrastEffect!.Properties.Brightness!;
                brightnessAccessor.SetValue(in lightingPercent);

                EffectPropertyAccessor<float> contrastAccessor = this.brightnessContrastEffect.Properties.Contrast!;
                // Contrast moves opposite to brightness at half its size: lighting 0.2 gives
                // contrast -0.1, and lighting -0.2 gives contrast 0.1.
                float contrastValue = -lightingPercent / 2.0f;
                contrastAccessor.SetValue(in contrastValue);

                // With the default warmth of 0.1 the multipliers are 1.1 for red and 0.9 for blue,
                // and a warmth of 0 leaves both at 1.
                float redBlueMultiplier = 1f + warmthPercent;
                float blueRedMultiplier = 1f - warmthPercent;

                EffectPropertyAccessor<Vector4Float> value2Accessor = this.redBlueAdjustEffect!.Properties.Value2!;
                // The vector order is red, green, blue, alpha, so green and alpha are multiplied
                // by 1 and stay unchanged.
                Vector4Float value2 = new Vector4Float(redBlueMultiplier, 1f, blueRedMultiplier, 1f);
                value2Accessor.SetValue(in value2);

                EffectPropertyAccessor<MixMode> modeAccessor = this.mixEffect!.Properties.Mode!;
                // Premultiplied mixing matches the premultiplied form of both branches feeding the
                // mix node.
                MixMode mixMode = MixMode.Mathematical_Premultiplied;
                modeAccessor.SetValue(in mixMode);

                // Uses the same Straight test as the input premultiply node, so the two nodes are
                // always both on or both off.
                EffectPropertyAccessor<bool> unPremultiplyOutputEnabledAccessor = this.unPremultiplyOutputEffect!.Properties.Enabled!;
                bool unPremultiplyOutputEnabled = alphaMode == PdnSoftenPortraitAlphaMode.Straight;
                unPremultiplyOutputEnabledAccessor.SetValue(unPremultiplyOutputEnabled);

                base.OnPrepareForRender(changeType);
            }
        }
    }
}
