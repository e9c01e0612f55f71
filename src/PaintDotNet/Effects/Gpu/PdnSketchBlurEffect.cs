using System;

using CommunityToolkit.HighPerformance;

using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Implements the GPU-accelerated Sketch Blur effect.
/// </summary>
/// <seealso cref="PaintDotNet.Direct2D1.Effects.MedianApproximationEffect" />
public sealed class PdnSketchBlurEffect(IDeviceEffectFactory factory) 
    : CustomEffect<PdnSketchBlurEffect.Props>(factory)
{
    /// <summary>
    /// Defines the properties for the effect.
    /// </summary>
    public sealed class Props : CustomEffectProperties
    {
        /// <summary>
        /// Default 25, range 0 to 100. OnPrepareForRender clamps to the same bounds, so any change
        /// here must be made there too.
        /// </summary>
        private static readonly EffectPropertyValueSpec radiusSpec = new EffectPropertyValueSpec(
            25f,
            0f,
            100f
        );

        private static readonly EffectPropertyValueSpec percentileSpec = new EffectPropertyValueSpec(
            0.5f,
            0f,
            1f
        );

        /// <summary>
        /// Integer spec, default 3, range 1 to 20. The clamped value is passed on as the median
        /// effect's Iterations.
        /// </summary>
        private static readonly EffectPropertyValueSpec smoothnessSpec = new EffectPropertyValueSpec(
            3,
            1,
            20
        );

        /// <summary>
        /// Enum specs have no min or max. The value is later cast to MedianApproximationEdgeMode by
        /// number, so member values in both enums must line up.
        /// </summary>
        private static readonly EffectPropertyValueSpec edgeModeSpec = new EffectPropertyValueSpec(
            PdnSketchBlurEdgeMode.Mirror,
            null,
            null
        );

        private static readonly EffectPropertyValueSpec alphaModeSpec = new EffectPropertyValueSpec(
            PdnSketchBlurAlphaMode.Premultiplied,
            null,
            null
        );

        /// <summary>
        /// Creates the custom effect implementation.
        /// </summary>
        /// <returns>The custom effect implementation to use.</returns>
        protected override CustomEffectImpl CreateImpl() => new Impl();

        /// <summary>
        /// Callback for when the effect needs to return its display name.
        /// </summary>
        protected internal override string GetDisplayName() => PdnResources.GetString("SketchBlurEffect.Name");

        /// <summary>
        /// Callback for when the effect needs to return its category.
        /// </summary>
        protected internal override string GetCategory() => EffectCategories.Filter;

        /// <summary>
        /// Callback for when the effect needs to return its author.
        /// </summary>
        protected internal override string GetAuthor() => "Paint.NET";

        /// <summary>
        /// Callback for when the effect needs to return its description.
        /// </summary>
        protected internal override string GetDescription()
            => "Uses a median approximation algorightm (P² Quantile Estimator) to transform an image to appear " +
            "as though it was sketched with coarse brushstrokes.";

        /// <summary>
        /// Allows inspecting/setting the effect input accessor.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Allows inspecting/setting the radius property.
        /// </summary>
        public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(0, radiusSpec);

        /// <summary>
        /// Allows inspecting/setting the percentile property.
        /// </summary>
        public EffectPropertyAccessor<float> Percentile => CreateFloatPropertyAccessor(1, percentileSpec);

        /// <summary>
        /// Allows inspecting/setting the iteration count property.
        /// </summary>
        public EffectPropertyAccessor<int> Smoothness => CreateInt32PropertyAccessor(2, smoothnessSpec);

        /// <summary>
        /// Allows inspecting/setting the edge mode property.
        /// </summary>
        public EffectPropertyAccessor<PdnSketchBlurEdgeMode> EdgeMode 
            => CreateEnumPropertyAccessor<PdnSketchBlurEdgeMode>(3, edgeModeSpec);

        /// <summary>
        /// Allows inspecting/setting the alpha mode property.
        /// </summary>
        public EffectPropertyAccessor<PdnSketchBlurAlphaMode> AlphaMode
            => CreateEnumPropertyAccessor<PdnSketchBlurAlphaMode>(4, alphaModeSpec);

        /// <summary>
        /// Allows inspecting/setting the input color context property.
        /// </summary>
        public EffectPropertyAccessor<IDeviceColorContext?> InputColorContext 
            => CreateColorContextPropertyAccessor(5);
    }

    /// <summary>
    /// Builds a graph with a single transform node, so the input feeds the median approximation
    /// directly.
    /// </summary>
    private sealed class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Null until OnInitialize runs.
        /// </summary>
        private EffectTransform<MedianApproximationEffect>? medianApprox;

        protected override void Dispose(bool disposing)
        {
            // Releases the wrapper before base disposal.
            DisposableUtil.Free(ref medianApprox, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Set default values for the effect parameters.
            Properties.Radius.SetValue(25f);
            // These defaults repeat the spec defaults and must stay in step with them.
            Properties.Percentile.SetValue(0.5f);
            Properties.Smoothness.SetValue(3);
            Properties.EdgeMode.SetValue(PdnSketchBlurEdgeMode.Mirror);
            Properties.AlphaMode.SetValue(PdnSketchBlurAlphaMode.Premultiplied);
            Properties.InputColorContext.SetValue(null);

            // Create one node behind a shared wrapper for the median approximation.
            medianApprox = new EffectTransform<MedianApproximationEffect>(
                new MedianApproximationEffect(EffectContext),
                true
            );

            // Must follow construction of medianApprox, because the graph is given this one node.
            TransformGraph.SetSingleTransformNode(medianApprox);

            // Set once here and never exposed as a property, so later renders keep this value.
            medianApprox.Effect.Properties.SampleCountPercent.SetValue(0.01f);

            // Finish initialization with base impl.
            base.OnInitialize();
        }        

        /// <summary>
        /// Clamps use the same bounds as the specs. For example, a radius of 150 becomes 100, and a
        /// smoothness of 0 becomes 1.
        /// </summary>
        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Clamp all property values before use.
            float r = Math.Clamp(Properties.Radius.GetValue(), 0f, 100f);
            float p = Math.Clamp(Properties.Percentile.GetValue(), 0f, 1f);
            int i = Math.Clamp(Properties.Smoothness.GetValue(), 1, 20);

            PdnSketchBlurEdgeMode edgeMode = Properties.EdgeMode.GetValue();

            PdnSketchBlurAlphaMode alphaMode = Properties.AlphaMode.GetValue();

            // The color context can be null; just pass it through.
            IDeviceColorContext? colorCtx = Properties.InputColorContext.GetValue();

            // The finally block disposes the color context even if a setter or the base call
            // throws.
            try
            {
                // The null-forgiving operator relies on OnInitialize having run before any render
                // preparation.
                medianApprox!.Effect.Properties.Radius.SetValue(r);
                medianApprox.Effect.Properties.Percentile.SetValue(p);
                medianApprox.Effect.Properties.Iterations.SetValue(i);
                medianApprox.Effect.Properties.EdgeMode.SetValue((MedianApproximationEdgeMode)edgeMode);
                // Cast by numeric value, so it depends on both alpha mode enums keeping matching
                // member values.
                medianApprox.Effect.Properties.AlphaMode.SetValue((MedianApproximationAlphaMode)alphaMode);
                medianApprox.Effect.Properties.InputColorContext.SetValue(colorCtx);

                // Called only after every value has been pushed to the inner effect.
                base.OnPrepareForRender(changeType);
            }
            finally
            {
                // Release the color context obtained above.
                colorCtx?.Dispose();
            }
        }
    }
}
