/*
 * Builds a GPU glow filter as a Direct2D transform graph. The input passes through a premultiply
 * stage and is then Gaussian-blurred and adjusted for brightness and contrast. The result is
 * Screen-blended over the premultiplied input and passes through an unpremultiply stage to the
 * output. Props declares the input and four properties. Impl wires the nodes once in OnInitialize,
 * then copies clamped property values into the sub-effects in OnPrepareForRender. The premultiply
 * and unpremultiply stages are both switched on only when AlphaMode is Straight.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu
{
    public sealed class PdnGlowEffect
        : CustomEffect<PdnGlowEffect.Props>
    {
        public PdnGlowEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : CustomEffectProperties
        {
            /// <summary>
            /// Glow spec: default 6, bounded 1 to 20, which matches the initial value and clamp
            /// used in Impl.
            /// </summary>
            private static readonly EffectPropertyValueSpec glowSpec = new(6f, 1f, 20f);
            /// <summary>
            /// Brightness and contrast share the same spec: default 0.1, bounded -1 to 1, again
            /// matching Impl's clamps.
            /// </summary>
            private static readonly EffectPropertyValueSpec brightnessSpec = new(0.1f, -1f, 1f);
            private static readonly EffectPropertyValueSpec contrastSpec = new(0.1f, -1f, 1f);
            /// <summary>
            /// Premultiplied is the default alpha mode, so both alpha-conversion stages start
            /// switched off.
            /// </summary>
            private static readonly EffectPropertyValueSpec alphaModeSpec = new(PdnGlowAlphaMode.Premultiplied);

            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            protected internal override string GetDisplayName()
            {
                return PdnResources.GetString("GlowEffect.Name");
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
                return "Gives an image an inner glow by brightening the lighter tones and allowing these to encroach on the darker tones.";
            }

            /// <summary>
            /// Property indices 0 to 3 identify each property, so changing an index or reusing one
            /// would bind an accessor to a different value.
            /// </summary>
            public EffectInputAccessor Input => CreateInputAccessor(0);
            public EffectPropertyAccessor<float> Glow => CreateFloatPropertyAccessor(0, glowSpec);
            public EffectPropertyAccessor<float> Brightness => CreateFloatPropertyAccessor(1, brightnessSpec);
            public EffectPropertyAccessor<float> Contrast => CreateFloatPropertyAccessor(2, contrastSpec);
            public EffectPropertyAccessor<PdnGlowAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnGlowAlphaMode>(3, alphaModeSpec);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Each sub-effect is paired with the transform node that wraps it in the graph, and
            /// both are kept so they can be configured per render and freed on dispose.
            /// </summary>
            private PremultiplyEffect2? premultiplyInputEffect;
            private ITransformNode? premultiplyInputTransform;
            private GaussianBlurEffect? blurEffect;
            private ITransformNode? blurTransform;
            private PdnBrightnessContrastEffect? brightnessContrastEffect;
            private ITransformNode? brightnessContrastTransform;
            private BlendEffect? blendEffect;
            private ITransformNode? blendTransform;
            private UnPremultiplyEffect2? unPremultiplyOutputEffect;
            private ITransformNode? unPremultiplyOutputTransform;

            public Impl()
            {
            }

            /// <summary>
            /// Releases all ten effect and node references before handing disposal to the base
            /// class.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.premultiplyInputEffect, disposing);
                DisposableUtil.Free(ref this.premultiplyInputTransform, disposing);
                DisposableUtil.Free(ref this.blurEffect, disposing);
                DisposableUtil.Free(ref this.blurTransform, disposing);
                DisposableUtil.Free(ref this.brightnessContrastEffect, disposing);
                DisposableUtil.Free(ref this.brightnessContrastTransform, disposing);
                DisposableUtil.Free(ref this.blendEffect, disposing);
                DisposableUtil.Free(ref this.blendTransform, disposing);
                DisposableUtil.Free(ref this.unPremultiplyOutputEffect, disposing);
                DisposableUtil.Free(ref this.unPremultiplyOutputTransform, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// Seeds the property values first, then adds and connects the nodes. Every node is
            /// added to the graph before any connection refers to it.
            /// </summary>
            protected override void OnInitialize()
            {
                // Initialize properties
                this.Properties.Glow.SetValue(6f);
                this.Properties.Brightness.SetValue(0.1f);
                this.Properties.Contrast.SetValue(0.1f);
                this.Properties.AlphaMode.SetValue(PdnGlowAlphaMode.Premultiplied);

                // Input: Premultiply
                this.premultiplyInputEffect = new PremultiplyEffect2(this.EffectContext);
                this.premultiplyInputTransform = EffectContext.CreateTransformNodeFromEffect(this.premultiplyInputEffect);
                this.TransformGraph.AddNode(this.premultiplyInputTransform);
                // The effect's single input, index 0, feeds input 0 of the premultiply node,
                // making that node the entry point of the whole chain.
                this.TransformGraph.ConnectToEffectInput(0, this.premultiplyInputTransform, 0);

                // Blur: GaussianBlur on the premultiplied input
                this.blurEffect = new GaussianBlurEffect(this.EffectContext);
                this.blurTransform = EffectContext.CreateTransformNodeFromEffect(this.blurEffect);
                this.TransformGraph.AddNode(this.blurTransform);
                // The blur reads from the premultiply node, not from the raw input, so it always
                // sees the same pixels that the blend uses as its base.
                this.TransformGraph.ConnectNode(this.premultiplyInputTransform, this.blurTransform, 0);

                // Brightness / Contrast applied to blurred PM input
                this.brightnessContrastEffect = new PdnBrightnessContrastEffect(this.EffectContext);
                this.brightnessContrastTransform = EffectContext.CreateTransformNodeFromEffect(this.brightnessContrastEffect);
                this.TransformGraph.AddNode(this.brightnessContrastTransform);
                this.TransformGraph.ConnectNode(this.blurTransform, this.brightnessContrastTransform, 0);

                // Blend: Screen of original PM input with the processed PM blur
                this.blendEffect = new BlendEffect(this.EffectContext);
                this.blendTransform = EffectContext.CreateTransformNodeFromEffect(this.blendEffect);
                this.TransformGraph.AddNode(this.blendTransform);
                // The premultiply node fans out: it feeds both the blur and input 0 of the blend,
                // so the original image is the base layer.
                this.TransformGraph.ConnectNode(this.premultiplyInputTransform, this.blendTransform, 0);
                // The adjusted blur goes into blend input 1, the layer that Screen lightens the
                // base with.
                this.TransformGraph.ConnectNode(this.brightnessContrastTransform, this.blendTransform, 1);

                // Output: UnPremultiply (enabled only in Straight mode)
                this.unPremultiplyOutputEffect = new UnPremultiplyEffect2(this.EffectContext);
                this.unPremultiplyOutputTransform = EffectContext.CreateTransformNodeFromEffect(this.unPremultiplyOutputEffect);
                this.TransformGraph.AddNode(this.unPremultiplyOutputTransform);
                this.TransformGraph.ConnectNode(this.blendTransform, this.unPremultiplyOutputTransform, 0);

                // The unpremultiply node is the graph's output in every mode, so the result always
                // flows through it even when it is switched off.
                this.TransformGraph.SetOutputNode(this.unPremultiplyOutputTransform);

                // Called after the graph is fully built, so the base class sees the finished
                // topology.
                base.OnInitialize();
            }

            /// <summary>
            /// Runs before each render and pushes the current property values into the sub-effects,
            /// so changes take effect without rebuilding the graph.
            /// </summary>
            protected override void OnPrepareForRender(ChangeType changeType)
            {
                // Clamping here repeats the spec ranges, so an out-of-range stored value still
                // yields a usable blur; for example, a glow of 25 becomes 20.
                float glowClamped = float.Clamp(this.Properties.Glow.GetValue(), 1f, 20f);
                float brightnessClamped = float.Clamp(this.Properties.Brightness.GetValue(), -1f, 1f);
                float contrastClamped = float.Clamp(this.Properties.Contrast.GetValue(), -1f, 1f);
                PdnGlowAlphaMode alphaMode = this.Properties.AlphaMode.GetValue();

                // Input premultiply is only enabled in Straight mode
                premultiplyInputEffect!.Properties.Enabled.SetValue(alphaMode == PdnGlowAlphaMode.Straight);

                // Blur: radius = glow * 1.25, Quality optimization, Hard border
                float standardDeviation = glowClamped * 1.25f;
                // With the default glow of 6, the value passed to FromRadius is 6 × 1.25 = 7.5;
                // with the maximum of 20 it is 25.
                blurEffect!.Properties.StandardDeviation.SetValue(StandardDeviation.FromRadius(standardDeviation));
                blurEffect.Properties.Optimization.SetValue(GaussianBlurOptimization.Quality);
                // Hard border mode treats pixels outside the image as transparent rather than
                // extending the edge colors into the blur.
                blurEffect.Properties.BorderMode.SetValue(BorderMode.Hard);

                // Brightness/Contrast: PDN BrightnessContrast shader on the blurred PM surface
                brightnessContrastEffect!.Properties.Brightness.SetValue(brightnessClamped);
                brightnessContrastEffect!.Properties.Contrast.SetValue(contrastClamped);

                // Blend: Screen
                blendEffect!.Properties.Mode.SetValue(BlendMode.Screen);

                // Output unpremultiply is only enabled in Straight mode
                unPremultiplyOutputEffect!.Properties.Enabled.SetValue(alphaMode == PdnGlowAlphaMode.Straight);

                // Base preparation runs last, after every sub-effect property has been set.
                base.OnPrepareForRender(changeType);
            }
        }
    }
}
