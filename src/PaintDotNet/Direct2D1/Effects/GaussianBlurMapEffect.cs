/*
 * Blurs the first input with a Gaussian whose standard deviation is chosen per pixel by the second
 * input. Props declares the two inputs and eight indexed properties, each with a default-and-range
 * spec. Impl answers the hooks of ValueMapEffectImplBase: which input is the source and which is
 * the map, the value range from 0 to MaxStandardDeviation, and the discrete level values. For each
 * level value it builds a GaussianBlurEffect2 and configures it from the outer properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Effects;

public sealed class GaussianBlurMapEffect
    : CustomEffect<GaussianBlurMapEffect.Props>
{
    public GaussianBlurMapEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// The spec arguments read as default, lower bound, upper bound, so the maximum deviation
        /// defaults to 10 and may range from 0 to GaussianBlurEffect2.StandardDeviationMax.
        /// </summary>
        private static readonly EffectPropertyValueSpec maxStandardDeviationSpec = new(10f, default(float), GaussianBlurEffect2.StandardDeviationMax);
        /// <summary>
        /// The 1 to 30 range here matches the clamp bounds in GetSelectorLevels.
        /// </summary>
        private static readonly EffectPropertyValueSpec standardDeviationLevelsSpec = new(10, 1, 30);
        /// <summary>
        /// Boolean and enum properties have no numeric range, so both bounds are passed as null.
        /// </summary>
        private static readonly EffectPropertyValueSpec mapIsNormalizedSpec = new(true, null!, null!);
        private static readonly EffectPropertyValueSpec optimizationSpec = new(GaussianBlurMapOptimization.Quality, null!, null!);
        private static readonly EffectPropertyValueSpec borderModeSpec = new(Direct2D1.BorderMode.Soft, null!, null!);
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(GaussianBlurMapAlphaMode.Premultiplied, null!, null!);

        /// <summary>
        /// These two specs back the internal accessors below, so callers outside the assembly
        /// cannot set caching.
        /// </summary>
        private static readonly EffectPropertyValueSpec enableInternalEffectCachingSpec = new(false, null!, null!);
        private static readonly EffectPropertyValueSpec internalEffectCachePrecisionSpec = new(BufferPrecision.Unknown, null!, null!);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return "Gaussian Blur Map";
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Filter;
        }

        protected internal override string GetDescription()
        {
            return "Performs a gaussian blur where the blur radius (standard deviation) can be controlled on a per-pixel basis.";
        }

        /// <summary>
        /// Input indices 0 and 1 must agree with GetSourceInputIndex and GetValueMapInputIndex in
        /// Impl.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectInputAccessor StandardDeviationMap => CreateInputAccessor(1);

        /// <summary>
        /// Property indices 0 through 7 are each used once; reusing or reordering an index would
        /// bind two accessors to the same slot.
        /// </summary>
        public EffectPropertyAccessor<float> MaxStandardDeviation =>
            CreateFloatPropertyAccessor(0, maxStandardDeviationSpec);

        public EffectPropertyAccessor<int> StandardDeviationLevels =>
            CreateInt32AsUInt32PropertyAccessor(1, standardDeviationLevelsSpec);

        public EffectPropertyAccessor<bool> MapIsNormalized =>
            CreateBooleanPropertyAccessor(2, mapIsNormalizedSpec);

        public EffectPropertyAccessor<GaussianBlurMapOptimization> Optimization =>
            CreateEnumPropertyAccessor<GaussianBlurMapOptimization>(3, optimizationSpec);

        public EffectPropertyAccessor<BorderMode> BorderMode =>
            CreateEnumPropertyAccessor<BorderMode>(4, borderModeSpec);

        public EffectPropertyAccessor<GaussianBlurMapAlphaMode> AlphaMode =>
            CreateEnumPropertyAccessor<GaussianBlurMapAlphaMode>(5, alphaModeSpec);

        internal EffectPropertyAccessor<bool> EnableInternalEffectCaching =>
            CreateBooleanPropertyAccessor(6, enableInternalEffectCachingSpec);

        internal EffectPropertyAccessor<BufferPrecision> InternalEffectCachePrecision =>
            CreateEnumPropertyAccessor<BufferPrecision>(7, internalEffectCachePrecisionSpec);

        public Props()
        {
        }
    }

    private sealed class Impl
        : ValueMapEffectImplBase<Props, GaussianBlurEffect2>
    {
        public Impl()
        {
        }

        protected override void OnInitialize()
        {
            // These values repeat the spec defaults and are set before base.OnInitialize, so the
            // base starts from a fully populated property set.
            Properties.MaxStandardDeviation.SetValue(10f);
            Properties.StandardDeviationLevels.SetValue(10);
            Properties.MapIsNormalized.SetValue(true);
            Properties.Optimization.SetValue(GaussianBlurMapOptimization.Quality);
            Properties.BorderMode.SetValue(BorderMode.Soft);
            Properties.AlphaMode.SetValue(GaussianBlurMapAlphaMode.Premultiplied);
            Properties.EnableInternalEffectCaching.SetValue(false);
            Properties.InternalEffectCachePrecision.SetValue(BufferPrecision.Unknown);
            base.OnInitialize();
        }

        protected override int GetSourceInputIndex()
        {
            return 0;
        }

        protected override int GetValueMapInputIndex()
        {
            return 1;
        }

        protected override float GetMinValue()
        {
            return 0;
        }

        protected override float GetMaxValue()
        {
            // Out-of-range values are clamped, so a negative setting yields 0 and a huge one
            // yields StandardDeviationMax.
            var maxStandardDeviation = Math.Clamp(Properties.MaxStandardDeviation.GetValue(), 0f, GaussianBlurEffect2.StandardDeviationMax);
            return maxStandardDeviation;
        }

        protected override IEnumerable<float> GetSelectorLevels(float minValue, float maxValue)
        {
            const int standardDeviationLevelsLowerBound = 1;
            const int standardDeviationLevelsUpperBound = 30;

            // The property spec already limits this range, but the value is clamped again here
            // before it becomes a count.
            var standardDeviationLevels = Math.Clamp(
                Properties.StandardDeviationLevels.GetValue(),
                standardDeviationLevelsLowerBound,
                standardDeviationLevelsUpperBound);
            // Range yields levels + 1 values, so both endpoints are included. Squaring spaces the
            // levels closer together near the minimum. With 2 levels, min 0 and max 8, the steps
            // 0, 0.5, 1 become 0, 0.25, 1 and then 0, 2, 8.
            var levelList =
                Enumerable.Range(0, standardDeviationLevels + 1)
                    .Select(s => s / (double)standardDeviationLevels) /*[0, 1]*/
                    .Select(s => Math.Pow(s, 2)) /*[0, 1], quadratic curve*/
                    .Select(s => s * ((double)maxValue - (double)minValue) + minValue)
                    .Select(s => (float)s) /*[min, max] easing-adjusted level values*/
                    .ToArray();
            return levelList;
        }

        protected override bool IsPassthroughValue(float value)
        {
            // A deviation of exactly 0 is reported as passthrough. Because GetMinValue returns 0,
            // the first level always has this value.
            return value == 0f;
        }

        protected override bool GetMapIsNormalized()
        {
            return Properties.MapIsNormalized.GetValue();
        }

        protected override AlphaMode GetAlphaMode()
        {
            // The cast converts by underlying numeric value, so the members of
            // GaussianBlurMapAlphaMode must line up with AlphaMode.
            return (AlphaMode)Properties.AlphaMode.GetValue();
        }

        protected override bool GetEnableInternalEffectCaching()
        {
            return Properties.EnableInternalEffectCaching.GetValue();
        }

        protected override BufferPrecision GetInternalEffectCachePrecision()
        {
            return Properties.InternalEffectCachePrecision.GetValue();
        }

        protected override GaussianBlurEffect2 CreateInternalEffect()
        {
            // Each internal blur is created in premultiplied mode, whatever the outer AlphaMode
            // property says.
            var effect = new GaussianBlurEffect2((IDeviceEffectFactory)EffectContext);
            effect.Properties.AlphaMode.SetValue(GaussianBlurAlphaMode2.Premultiplied);
            return effect;
        }

        protected override void UpdateInternalEffect(
            GaussianBlurEffect2 effect,
            ITransformNode effectTransform,
            ITransformNode sourceTransform,
            float value)
        {
            // The source node is wired into input 0 of this level's blur node. StandardDeviation
            // then takes the level value, and Optimization and BorderMode are copied from the
            // outer properties, with Optimization converted by enum cast.
            TransformGraph.ConnectNode(sourceTransform, effectTransform, 0);
            effect.Properties.StandardDeviation.SetValue(value);
            effect.Properties.Optimization.SetValue((GaussianBlurOptimization2)Properties.Optimization.GetValue());
            effect.Properties.BorderMode.SetValue(Properties.BorderMode.GetValue());
        }
    }
}
