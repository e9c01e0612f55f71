/*
 * Defines a median blur as a custom effect whose work is done by a three-node transform graph: an
 * alpha conversion on the input, a median sampler, and an alpha conversion on the output. The
 * public properties are stored by index and read back when rendering is prepared. OnInitialize
 * builds and wires the graph once, then OnPrepareForRender clamps the current property values and
 * pushes them into the nodes. It also builds the circular list of pixel offsets the sampler reads.
 * A radius of zero or less bypasses the graph and hands the input straight through.
 */
using System;
using PaintDotNet.Collections;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Callers set inputs and properties through Props, and the rendering work is delegated to
    /// Impl.
    /// </summary>
    public sealed class MedianBlurEffect
        : CustomEffect<MedianBlurEffect.Props>
    {
        /// <summary>
        /// Upper bound for the radius property; OnPrepareForRender also uses it to clamp both the
        /// float radius and its rounded-up integer form.
        /// </summary>
        internal const int MaxRadius = 100;
        /// <summary>
        /// Bounds for the precision property; OnPrepareForRender clamps the value to 1 through
        /// MaxPrecisionBits before passing it to the sampler.
        /// </summary>
        internal const int MaxPrecisionBits = 32;
        internal const int DefaultPrecisionBits = 8;

        public MedianBlurEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Convenience constructor that sets the input and all six properties in one call, after
        /// the factory-only constructor runs.
        /// </summary>
        public MedianBlurEffect(
            IDeviceEffectFactory factory,
            IDeviceImage input,
            float radius = 10.0f,
            float percentile = 0.5f,
            int precisionBits = DefaultPrecisionBits,
            MedianBlurDynamicRange dynamicRange = MedianBlurDynamicRange.Auto,
            MedianBlurEdgeMode edgeMode = MedianBlurEdgeMode.Transparent,
            MedianBlurAlphaMode alphaMode = MedianBlurAlphaMode.Premultiplied)
            : this(factory)
        {
            Properties.Input.Set(input);
            Properties.Radius.SetValue(radius);
            Properties.Percentile.SetValue(percentile);
            Properties.PrecisionBits.SetValue(precisionBits);
            Properties.DynamicRange.SetValue(dynamicRange);
            Properties.EdgeMode.SetValue(edgeMode);
            Properties.AlphaMode.SetValue(alphaMode);
        }

        /// <summary>
        /// Each accessor below is bound to a fixed index, with the input at slot 0 and properties
        /// at 0 through 5; these indices identify the stored values, so they must stay stable.
        /// </summary>
        public sealed class Props : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            /// <summary>
            /// The three arguments read as default, minimum and maximum, so the radius defaults to
            /// 10 within 0 to MaxRadius.
            /// </summary>
            private static readonly EffectPropertyValueSpec radiusSpec =
                new EffectPropertyValueSpec(
                    10.0f,
                    0.0f,
                    (float)MaxRadius);

            private static readonly EffectPropertyValueSpec percentileSpec =
                new EffectPropertyValueSpec(
                    0.5f,
                    0.0f,
                    1.0f);

            private static readonly EffectPropertyValueSpec precisionBitsSpec =
                new EffectPropertyValueSpec(
                    DefaultPrecisionBits,
                    1,
                    MaxPrecisionBits);

            /// <summary>
            /// Enum specs pass null for minimum and maximum, so only the default value is given
            /// here.
            /// </summary>
            private static readonly EffectPropertyValueSpec dynamicRangeSpec =
                new EffectPropertyValueSpec(
                    MedianBlurDynamicRange.Auto,
                    null,
                    null);

            private static readonly EffectPropertyValueSpec edgeModeSpec =
                new EffectPropertyValueSpec(
                    MedianBlurEdgeMode.Transparent,
                    null,
                    null);

            private static readonly EffectPropertyValueSpec alphaModeSpec =
                new EffectPropertyValueSpec(
                    MedianBlurAlphaMode.Premultiplied,
                    null,
                    null);

            protected internal override string GetDisplayName()
            {
                return "Median Blur";
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Filter;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "Blurs an image by calculating the median value of the neighboring pixels.";
            }

            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<float> Radius => CreateFloatPropertyAccessor(0, radiusSpec);

            public EffectPropertyAccessor<float> Percentile => CreateFloatPropertyAccessor(1, percentileSpec);

            public EffectPropertyAccessor<int> PrecisionBits => CreateInt32PropertyAccessor(2, precisionBitsSpec);

            public EffectPropertyAccessor<MedianBlurDynamicRange> DynamicRange => CreateEnumPropertyAccessor<MedianBlurDynamicRange>(3, dynamicRangeSpec);

            public EffectPropertyAccessor<MedianBlurEdgeMode> EdgeMode => CreateEnumPropertyAccessor<MedianBlurEdgeMode>(4, edgeModeSpec);

            public EffectPropertyAccessor<MedianBlurAlphaMode> AlphaMode => CreateEnumPropertyAccessor<MedianBlurAlphaMode>(5, alphaModeSpec);
        }

        /// <summary>
        /// Owns the graph nodes and rebuilds their settings from the properties each time rendering
        /// is prepared.
        /// </summary>
        internal sealed class Impl : CustomEffectImpl<MedianBlurEffect.Props>
        {
            /// <summary>
            /// These fields stay null until OnInitialize adds the nodes, which is why later code
            /// dereferences them with the null-forgiving operator.
            /// </summary>
            private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
            private EffectTransform<MedianSamplerEffect>? medianSampler;
            private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

            public Impl()
                : base()
            {
            }

            /// <summary>
            /// Frees all three graph nodes before the base class disposes.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref convertInputAlpha, disposing);
                DisposableUtil.Free(ref medianSampler, disposing);
                DisposableUtil.Free(ref convertOutputAlpha, disposing);

                base.Dispose(disposing);
            }

            /// <summary>
            /// Sets the same defaults as the specs, then creates the nodes and chains effect input
            /// 0 into the input alpha converter, the sampler and the output alpha converter, in
            /// that order.
            /// </summary>
            protected override void OnInitialize()
            {
                Properties.Radius.SetValue(10.0f);
                Properties.Percentile.SetValue(0.5f);
                Properties.PrecisionBits.SetValue(MedianBlurEffect.DefaultPrecisionBits);
                Properties.DynamicRange.SetValue(MedianBlurDynamicRange.Auto);
                Properties.EdgeMode.SetValue(MedianBlurEdgeMode.Transparent);
                Properties.AlphaMode.SetValue(MedianBlurAlphaMode.Premultiplied);
                convertInputAlpha = TransformGraph.AddNode<ConvertAlphaEffect>(new ConvertAlphaEffect(EffectContext), initialize: true);
                medianSampler = TransformGraph.AddNode<MedianSamplerEffect>(new MedianSamplerEffect(EffectContext), initialize: true);
                convertOutputAlpha = TransformGraph.AddNode<ConvertAlphaEffect>(new ConvertAlphaEffect(EffectContext), initialize: true);

                TransformGraph.ConnectToEffectInput(0, convertInputAlpha, 0);
                TransformGraph.ConnectNode(convertInputAlpha, medianSampler, 0);
                TransformGraph.ConnectNode(medianSampler, convertOutputAlpha, 0);

                base.OnInitialize();
            }

            /// <summary>
            /// Runs before rendering and reapplies every property, so node settings always reflect
            /// the current values.
            /// </summary>
            protected override void OnPrepareForRender(ChangeType changeType)
            {
                float radius = Properties.Radius.GetValue();
                // Values are clamped here as well as bounded by the specs, so out-of-range values
                // never reach the sampler.
                radius = Math.Clamp(radius, 0.0f, MedianBlurEffect.MaxRadius);

                float percentile = Properties.Percentile.GetValue();
                percentile = Math.Clamp(percentile, 0.0f, 1.0f);

                int precisionBits = Properties.PrecisionBits.GetValue();
                precisionBits = Math.Clamp(precisionBits, 1, MedianBlurEffect.MaxPrecisionBits);

                MedianBlurDynamicRange dynamicRange = Properties.DynamicRange.GetValue();
                MedianBlurEdgeMode edgeMode = Properties.EdgeMode.GetValue();
                MedianBlurAlphaMode alphaMode = Properties.AlphaMode.GetValue();

                // A non-positive radius blurs nothing, so input 0 is passed through and the
                // sampler nodes are left as they are.
                if (radius <= 0.0f)
                {
                    TransformGraph.SetPassthroughGraph(0);
                }
                else
                {
                    // Calculate integer radius
                    int rInt = Math.Clamp((int)Math.Ceiling(radius), 1, MedianBlurEffect.MaxRadius);

                    // Generate sampling offsets
                    using (var pooledList = PooledNativeList<Vector2Int32>.Get())
                    {
                        // Threshold on squared distance that makes the sampling window roughly a
                        // disc of radius rInt + 0.5; for example rInt 1 gives (9 + 2) / 4 = 2,
                        // keeping all 9 offsets of the 3x3 square. rInt 2 gives 27 / 4 = 6, which
                        // drops the four corners (distance squared 8) and leaves 21 offsets. A
                        // fractional radius such as 2.3 is first rounded up to rInt 3.
                        int areaLimit = (((rInt * 2) + 1) * ((rInt * 2) + 1) + 2) / 4;

                        // Scans the bounding square row by row and keeps only offsets inside the
                        // disc; the centre (0, 0) always passes.
                        for (int y = -rInt; y <= rInt; ++y)
                        {
                            for (int x = -rInt; x <= rInt; ++x)
                            {
                                int distanceSquared = (x * x) + (y * y);

                                if (distanceSquared <= areaLimit)
                                {
                                    pooledList.Add(new Vector2Int32(x, y));
                                }
                            }
                        }

                        // With premultiplied alpha, color is unpremultiplied before sampling so
                        // the median is taken on straight color values; straight input needs no
                        // conversion.
                        ConvertAlphaMode convertInputAlphaMode = alphaMode == MedianBlurAlphaMode.Straight
                            ? ConvertAlphaMode.None
                            : ConvertAlphaMode.Unpremultiply;

                        convertInputAlpha!.Effect.Properties.Mode.SetValue(convertInputAlphaMode);

                        medianSampler!.Effect.Properties.Percentile.SetValue(percentile);
                        medianSampler.Effect.Properties.PrecisionBits.SetValue(precisionBits);
                        medianSampler.Effect.Properties.DynamicRange.SetValue(dynamicRange);
                        medianSampler.Effect.Properties.EdgeMode.SetValue(edgeMode);
                        // The offset list is handed to the sampler while still inside the using
                        // block, before the pooled list is returned.
                        medianSampler.Effect.Properties.SamplingOffsets.SetValue(pooledList);

                        // Mirrors the input conversion, premultiplying again so the output matches
                        // the alpha mode of the input.
                        ConvertAlphaMode convertOutputAlphaMode = alphaMode == MedianBlurAlphaMode.Straight
                            ? ConvertAlphaMode.None
                            : ConvertAlphaMode.Premultiply;

                        convertOutputAlpha!.Effect.Properties.Mode.SetValue(convertOutputAlphaMode);

                        // Makes the output alpha converter the graph output, replacing any
                        // passthrough set by an earlier call with a zero radius.
                        TransformGraph.SetOutputNode(convertOutputAlpha);
                    }
                }

                base.OnPrepareForRender(changeType);
            }
        }
    }
}
