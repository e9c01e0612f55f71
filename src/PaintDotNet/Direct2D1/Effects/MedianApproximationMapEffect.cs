/*
 * Builds a custom Direct2D effect that applies a median-style filter whose radius varies across
 * the image, taken from a second input used as a radius map. Props declares the two inputs and ten
 * properties, and its CreateImpl supplies Impl. Impl fills in ValueMapEffectImplBase by naming
 * which input is the source and which is the map, the range of radius values, and a list of
 * discrete radius levels. It also creates and configures inner MedianApproximationEffect
 * instances, copying the outer properties onto each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class MedianApproximationMapEffect
        : CustomEffect<MedianApproximationMapEffect.Props>
    {
        public MedianApproximationMapEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl() => new Impl();

            protected internal override string GetDisplayName() => "Median Approximation Map";
            protected internal override string GetAuthor() => "Paint.NET";
            protected internal override string GetCategory() => EffectCategories.Filter;
            protected internal override string GetDescription() => "TODO";

            public EffectInputAccessor Input => CreateInputAccessor(0);
            public EffectInputAccessor RadiusMap => CreateInputAccessor(1);

            /// <summary>
            /// OnInitialize later sets MaxRadius to 15, and GetMaxValue clamps whatever value is
            /// set to the range 0 to 100.
            /// </summary>
            private static readonly EffectPropertyValueSpec maxRadiusSpec = new EffectPropertyValueSpec(30f, 0f, BokehBlurEffect.RadiusMax);
            public EffectPropertyAccessor<float> MaxRadius => CreateFloatPropertyAccessor(0, maxRadiusSpec);

            private static readonly EffectPropertyValueSpec radiusLevelsSpec = new EffectPropertyValueSpec(10, 1, 30);
            public EffectPropertyAccessor<int> RadiusLevels => CreateInt32AsUInt32PropertyAccessor(1, radiusLevelsSpec);

            /// <summary>
            /// These three properties have no value spec, so their starting values come only from
            /// the SetValue calls in OnInitialize.
            /// </summary>
            public EffectPropertyAccessor<float> Percentile => CreateFloatPropertyAccessor(2);
            public EffectPropertyAccessor<int> Iterations => CreateInt32PropertyAccessor(3);
            public EffectPropertyAccessor<float> SampleCountPercent => CreateFloatPropertyAccessor(4);

            private static readonly EffectPropertyValueSpec mapIsNormalizedSpec = new EffectPropertyValueSpec(true);
            public EffectPropertyAccessor<bool> MapIsNormalized => CreateBooleanPropertyAccessor(5, mapIsNormalizedSpec);

            private static readonly EffectPropertyValueSpec edgeModeSpec = new EffectPropertyValueSpec(MedianApproximationEdgeMode.Transparent);
            public EffectPropertyAccessor<MedianApproximationEdgeMode> EdgeMode => CreateEnumPropertyAccessor<MedianApproximationEdgeMode>(6, edgeModeSpec);

            private static readonly EffectPropertyValueSpec alphaModeSpec = new EffectPropertyValueSpec(MedianApproximationAlphaMode.Premultiplied);
            public EffectPropertyAccessor<MedianApproximationAlphaMode> AlphaMode => CreateEnumPropertyAccessor<MedianApproximationAlphaMode>(7, alphaModeSpec);

            private static readonly EffectPropertyValueSpec enableInternalEffectCachingSpec = new EffectPropertyValueSpec(false);
            internal EffectPropertyAccessor<bool> EnableInternalEffectCaching => CreateBooleanPropertyAccessor(8, enableInternalEffectCachingSpec);

            private static readonly EffectPropertyValueSpec internalEffectCachePrecisionSpec = new EffectPropertyValueSpec(BufferPrecision.Unknown);
            internal EffectPropertyAccessor<BufferPrecision> InternalEffectCachePrecision => CreateEnumPropertyAccessor<BufferPrecision>(9, internalEffectCachePrecisionSpec);
        }

        private sealed class Impl : ValueMapEffectImplBase<Props, MedianApproximationEffect>
        {
            protected override void OnInitialize()
            {
                // Every property gets an explicit value here, before base.OnInitialize runs, so
                // the base starts with a fully populated property set.
                Properties.MaxRadius.SetValue(15f);
                Properties.RadiusLevels.SetValue(10);
                Properties.Percentile.SetValue(0.5f);
                Properties.Iterations.SetValue(2);
                Properties.SampleCountPercent.SetValue(0.1f);
                Properties.MapIsNormalized.SetValue(true);
                Properties.EdgeMode.SetValue(MedianApproximationEdgeMode.Transparent);
                Properties.AlphaMode.SetValue(MedianApproximationAlphaMode.Premultiplied);
                Properties.EnableInternalEffectCaching.SetValue(false);
                Properties.InternalEffectCachePrecision.SetValue(BufferPrecision.Unknown);

                base.OnInitialize();
            }

            protected override int GetSourceInputIndex() => 0;
            protected override int GetValueMapInputIndex() => 1;

            protected override float GetMinValue() => 0f;

            /// <summary>
            /// Clamping keeps the top radius level in range, for example a MaxRadius of 150 gives
            /// 100 and a MaxRadius of -5 gives 0.
            /// </summary>
            protected override float GetMaxValue() => Math.Clamp(Properties.MaxRadius.GetValue(), 0f, 100f);

            protected override IEnumerable<float> GetSelectorLevels(float minValue, float maxValue)
            {
                // Clamping to 1..30 also keeps the division below from ever dividing by zero.
                int radiusLevels = Math.Clamp(Properties.RadiusLevels.GetValue(), 1, 30);

                // Returns radiusLevels + 1 values running from minValue to maxValue, spaced by the
                // square of i / radiusLevels so the levels crowd toward small radii. For example,
                // with 10 levels, a minimum of 0 and a maximum of 15, the values are 0, 0.15, 0.6,
                // 1.35, and so on up to 15.
                return Enumerable.Range(0, radiusLevels + 1)
                    .Select(s => (double)s / radiusLevels)
                    .Select(s => Math.Pow(s, 2d))
                    .Select(s => s * ((double)maxValue - (double)minValue) + minValue)
                    .Select(s => (float)s)
                    .ToArray();
            }

            /// <summary>
            /// A radius of exactly 0 means no filtering, and the first selector level is always
            /// minValue, which is 0 here.
            /// </summary>
            protected override bool IsPassthroughValue(float value) => value == 0f;

            protected override bool GetMapIsNormalized() => Properties.MapIsNormalized.GetValue();

            /// <summary>
            /// The property's enum is cast straight to AlphaMode, so the numeric values of the two
            /// enums must match.
            /// </summary>
            protected override AlphaMode GetAlphaMode() => (AlphaMode)Properties.AlphaMode.GetValue();

            protected override bool GetEnableInternalEffectCaching() => Properties.EnableInternalEffectCaching.GetValue();

            protected override BufferPrecision GetInternalEffectCachePrecision() => Properties.InternalEffectCachePrecision.GetValue();

            protected override MedianApproximationEffect CreateInternalEffect()
            {
                var effect = new MedianApproximationEffect(EffectContext);
                // The inner effect is always set to premultiplied alpha, whatever the outer
                // AlphaMode is, because the outer mode is handed to the base through GetAlphaMode
                // instead.
                effect.Properties.AlphaMode.SetValue(MedianApproximationAlphaMode.Premultiplied);
                return effect;
            }

            protected override void UpdateInternalEffect(
                MedianApproximationEffect effect,
                ITransformNode effectTransform,
                ITransformNode sourceTransform,
                float value)
            {
                // The source transform is connected to input 0 of the inner effect each time this
                // method runs, before that effect's properties are set.
                TransformGraph.ConnectNode(sourceTransform, effectTransform, 0);

                // value is this instance's radius level, and the remaining settings are copied
                // from the outer properties on each update, so later changes to Props reach every
                // inner effect.
                effect.Properties.Radius.SetValue(value);
                effect.Properties.Percentile.SetValue(Properties.Percentile.GetValue());
                effect.Properties.Iterations.SetValue(Properties.Iterations.GetValue());
                effect.Properties.SampleCountPercent.SetValue(Properties.SampleCountPercent.GetValue());
                effect.Properties.EdgeMode.SetValue(Properties.EdgeMode.GetValue());
            }
        }
    }
}
