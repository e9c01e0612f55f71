/*
 * Builds a two-input blur: input 0 is the image and input 1 is a radius map. Props declares eight
 * properties (indices 0 to 7) with their defaults and ranges. Impl plugs into
 * ValueMapEffectImplBase through hooks. They give a value range from 0 to the clamped MaxRadius
 * and a quadratically spaced list of radius levels. They mark radius 0 as passthrough and create
 * and configure one inner BokehBlurEffect per call. Each inner blur is wired to the source node
 * and gets its level's radius plus the outer Quality and EdgeMode values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Provides a Bokeh blur where the blur radius is controlled on a per-pixel basis.
/// </summary>
public sealed class BokehBlurMapEffect
    : CustomEffect<BokehBlurMapEffect.Props>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BokehBlurMapEffect"/> class.
    /// </summary>
    /// <param name="factory">The device effect factory.</param>
    public BokehBlurMapEffect(Direct2D1.IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Represents the properties of the <see cref="BokehBlurMapEffect"/> effect.
    /// </summary>
    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Default radius 30, allowed range 0 to BokehBlurEffect.RadiusMax; GetMaxValue clamps to
        /// the same bounds when reading.
        /// </summary>
        private static readonly EffectPropertyValueSpec maxRadiusSpec =
            new(30.0f, 0.0f, BokehBlurEffect.RadiusMax);

        /// <summary>
        /// Range 1 to 30 matches the clamp in GetSelectorLevels, so the spec and the level
        /// calculation agree.
        /// </summary>
        private static readonly EffectPropertyValueSpec radiusLevelsSpec =
            new(10, 1, 30);

        private static readonly EffectPropertyValueSpec mapIsNormalizedSpec =
            new(true, null, null);

        private static readonly EffectPropertyValueSpec qualitySpec =
            new(3, BokehBlurEffect.QualityMin, BokehBlurEffect.QualityMax);

        private static readonly EffectPropertyValueSpec edgeModeSpec =
            new(BokehBlurMapEdgeMode.Transparent, null, null);

        private static readonly EffectPropertyValueSpec alphaModeSpec =
            new(BokehBlurMapAlphaMode.Premultiplied, null, null);

        /// <summary>
        /// Caching is off by default and is exposed only through the internal accessors at indices
        /// 6 and 7.
        /// </summary>
        private static readonly EffectPropertyValueSpec enableInternalEffectCachingSpec =
            new(false, null, null);

        private static readonly EffectPropertyValueSpec internalEffectCachePrecisionSpec =
            new(BufferPrecision.Unknown, null, null);

        /// <inheritdoc/>
        protected override CustomEffectImpl CreateImpl() => new Impl();

        /// <inheritdoc/>
        protected internal override string GetDisplayName() => "Bokeh Blur Map";

        /// <inheritdoc/>
        protected internal override string GetAuthor() => "Paint.NET";

        /// <inheritdoc/>
        protected internal override string GetCategory() => EffectCategories.Filter;

        /// <inheritdoc/>
        protected internal override string GetDescription() => "Performs a Bokeh blur where the blur radius can be controlled on a per-pixel basis.";

        /// <summary>
        /// Gets the accessor for the input image.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Gets the accessor for the radius map.
        /// </summary>
        public EffectInputAccessor RadiusMap => CreateInputAccessor(1);

        /// <summary>
        /// Gets the accessor for the maximum radius.
        /// </summary>
        public EffectPropertyAccessor<float> MaxRadius => CreateFloatPropertyAccessor(0, maxRadiusSpec);

        /// <summary>
        /// Gets the accessor for the number of radius levels.
        /// </summary>
        public EffectPropertyAccessor<int> RadiusLevels => CreateInt32AsUInt32PropertyAccessor(1, radiusLevelsSpec);

        /// <summary>
        /// Gets the accessor for the map normalization property.
        /// </summary>
        public EffectPropertyAccessor<bool> MapIsNormalized => CreateBooleanPropertyAccessor(2, mapIsNormalizedSpec);

        /// <summary>
        /// Gets the accessor for the quality property.
        /// </summary>
        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(3, qualitySpec);

        /// <summary>
        /// Gets the accessor for the edge mode property.
        /// </summary>
        public EffectPropertyAccessor<BokehBlurMapEdgeMode> EdgeMode => CreateEnumPropertyAccessor<BokehBlurMapEdgeMode>(4, edgeModeSpec);

        /// <summary>
        /// Gets the accessor for the alpha mode property.
        /// </summary>
        public EffectPropertyAccessor<BokehBlurMapAlphaMode> AlphaMode => CreateEnumPropertyAccessor<BokehBlurMapAlphaMode>(5, alphaModeSpec);

        /// <summary>
        /// Internal, so only code in this assembly can switch internal caching on or pick its
        /// buffer precision.
        /// </summary>
        internal EffectPropertyAccessor<bool> EnableInternalEffectCaching => CreateBooleanPropertyAccessor(6, enableInternalEffectCachingSpec);

        internal EffectPropertyAccessor<BufferPrecision> InternalEffectCachePrecision => CreateEnumPropertyAccessor<BufferPrecision>(7, internalEffectCachePrecisionSpec);
    }

    private sealed class Impl
        : ValueMapEffectImplBase<Props, BokehBlurEffect>
    {
        /// <summary>
        /// Writes the same defaults that the specs declare, before base.OnInitialize runs, so the
        /// base starts with known property values.
        /// </summary>
        protected override void OnInitialize()
        {
            Properties.MaxRadius.SetValue(30.0f);
            Properties.RadiusLevels.SetValue(10);
            Properties.MapIsNormalized.SetValue(true);
            Properties.Quality.SetValue(3);
            Properties.EdgeMode.SetValue(BokehBlurMapEdgeMode.Transparent);
            Properties.AlphaMode.SetValue(BokehBlurMapAlphaMode.Premultiplied);
            Properties.EnableInternalEffectCaching.SetValue(false);
            Properties.InternalEffectCachePrecision.SetValue(BufferPrecision.Unknown);
            base.OnInitialize();
        }

        protected override int GetSourceInputIndex() => 0;

        protected override int GetValueMapInputIndex() => 1;

        protected override float GetMinValue() => 0.0f;

        /// <summary>
        /// The base uses this as the top of the value range that map values are scaled into.
        /// </summary>
        protected override float GetMaxValue()
        {
            float maxValue = Properties.MaxRadius.GetValue();
            // Guards against out-of-range stored values; for example a MaxRadius of -5 becomes 0.
            maxValue = float.Clamp(maxValue, 0, BokehBlurEffect.RadiusMax);
            return maxValue;
        }

        /// <summary>
        /// Returns radiusLevels + 1 values, with the first equal to minValue and the last equal to
        /// maxValue. Squaring packs more levels near small radii. For example, with 2 levels, min 0
        /// and max 30: steps 0, 0.5, 1 become 0, 0.25, 1 and then 0, 7.5, 30.
        /// </summary>
        protected override IEnumerable<float> GetSelectorLevels(float minValue, float maxValue)
        {
            // Gamma the lightness space is 1/2.0, so using a square creates a nice spread
            var radiusLevels = Properties.RadiusLevels.GetValue();
            // The clamp keeps the divisor at least 1; with 0 levels the single step would compute
            // 0/0 and yield NaN.
            radiusLevels = int.Clamp(radiusLevels, 1, 30);
            return Enumerable.Range(0, radiusLevels + 1)
                             .Select(s => (double)s / radiusLevels)
                             .Select(s => Math.Pow(s, 2.0))
                             .Select(s => s * ((double)maxValue - minValue) + minValue)
                             .Select(s => (float)s)
                             .ToArray();
        }

        /// <summary>
        /// An exact comparison is reliable here because the first level is computed as exactly
        /// minValue, which is 0. A zero radius means no blur.
        /// </summary>
        protected override bool IsPassthroughValue(float value)
        {
            return value == 0;
        }

        protected override bool GetMapIsNormalized() => Properties.MapIsNormalized.GetValue();

        /// <summary>
        /// The cast converts the enum by its numeric value.
        /// </summary>
        protected override AlphaMode GetAlphaMode() => (AlphaMode)Properties.AlphaMode.GetValue();

        protected override bool GetEnableInternalEffectCaching() => Properties.EnableInternalEffectCaching.GetValue();

        protected override BufferPrecision GetInternalEffectCachePrecision() => Properties.InternalEffectCachePrecision.GetValue();

        protected override BokehBlurEffect CreateInternalEffect()
        {
            var effect = new BokehBlurEffect(EffectContext);
            // The inner blur always runs in premultiplied mode; the outer AlphaMode setting
            // reaches the base only through GetAlphaMode.
            effect.Properties.AlphaMode.SetValue(BokehBlurAlphaMode.Premultiplied);
            return effect;
        }

        protected override void UpdateInternalEffect(
            BokehBlurEffect effect,
            ITransformNode effectTransform,
            ITransformNode sourceTransform,
            float value)
        {
            // Feeds the source node into input 0 of this blur's node, so each level blurs the
            // original image and not another level's output.
            TransformGraph.ConnectNode(sourceTransform, effectTransform, 0);
            // The radius is the selector level value this instance stands for, taken from the list
            // that GetSelectorLevels produced.
            effect.Properties.Radius.SetValue(value);
            // Quality and edge mode are copied from the outer properties on every update, so a
            // change to them reaches every level.
            effect.Properties.Quality.SetValue(Properties.Quality.GetValue());
            // The enum is converted by numeric value from BokehBlurMapEdgeMode to
            // BokehBlurEdgeMode.
            effect.Properties.EdgeMode.SetValue((BokehBlurEdgeMode)Properties.EdgeMode.GetValue());
        }
    }
}
