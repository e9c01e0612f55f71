/*
 * Implements the GPU Waves distortion effect by holding its settings and handing them to a
 * PdnWavesSampleMap, which produces the displacement. Props registers one value property per
 * setting, each with a default and, for some, a range. Impl connects those properties to the base
 * distortion machinery through overrides that the base class calls. On each output update, Impl
 * first derives MaxSampleOffset from amplitude, pattern and angle. It then creates sample maps
 * bound to a scene-position image and, when updating them, copies every setting across, clamping
 * wave length, lobes and damping again.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// The GPU Waves effect: displaces the image along a wave, whose shape is chosen from a
    /// set of waveforms and whose wavefronts can be arranged in a number of patterns.
    /// </summary>
    public sealed class PdnWavesEffect
        : PdnDistortionEffect
    {
        /// <summary>
        /// Initializes a new <see cref="PdnWavesEffect"/> instance.
        /// </summary>
        /// <param name="deviceContext">The device context with which to initialize the <see cref="PdnWavesEffect"/>.</param>
        public PdnWavesEffect(IDeviceContext deviceContext)
            : base(deviceContext)
        {
        }

        /// <summary>
        /// Retrieves access to the effect's <see cref="Props"/>.
        /// </summary>
        public new Props Properties => Unsafe.As<Props>(base.Properties);

        /// <summary>
        /// The Props instance comes from Impl.CreateProperties. The Properties accessor
        /// reinterprets base.Properties with Unsafe.As, which does no runtime type check, so these
        /// two must keep producing and expecting the same type.
        /// </summary>
        private protected override DynamicImage.Impl CreateImpl(Type? ownerType, IDeviceContext deviceContext) => new Impl(ownerType, deviceContext);

        /// <summary>
        /// The GPU Waves effect properties.
        /// </summary>
        public sealed class Props
            : PdnDistortionEffect.Props
        {
            /// <summary>
            /// These keys are assigned once in the static constructor and shared by every instance.
            /// Both the public accessors and Impl read values through them.
            /// </summary>
            internal static readonly DynamicImageValueProperty<PdnWavesPattern> PatternProperty;
            internal static readonly DynamicImageValueProperty<PdnWavesWaveform> WaveformProperty;
            internal static readonly DynamicImageValueProperty<float> AmplitudeProperty;
            internal static readonly DynamicImageValueProperty<float> WaveLengthProperty;
            internal static readonly DynamicImageValueProperty<float> LobesProperty;
            internal static readonly DynamicImageValueProperty<float> DampingProperty;
            internal static readonly DynamicImageValueProperty<float> AngleProperty;
            internal static readonly DynamicImageValueProperty<float> PhaseProperty;
            internal static readonly DynamicImageValueProperty<Point2Float> CenterProperty;
            internal static readonly DynamicImageValueProperty<RectFloat> BoundsProperty;

            /// <summary>
            /// Every property is registered under PdnWavesEffect with a default, and four of the
            /// floats also get a minimum and maximum. The defaults give a Linear Sine wave with
            /// amplitude 100, wave length 100, 6 lobes, no damping, zero angle and phase, the
            /// origin as center, and empty bounds.
            /// </summary>
            static Props()
            {
                PatternProperty = DynamicImage.RegisterValueProperty<PdnWavesPattern>(typeof(PdnWavesEffect), "Pattern", DynamicImagePropertyOptions.None, PdnWavesPattern.Linear);
                WaveformProperty = DynamicImage.RegisterValueProperty<PdnWavesWaveform>(typeof(PdnWavesEffect), "Waveform", DynamicImagePropertyOptions.None, PdnWavesWaveform.Sine);
                AmplitudeProperty = DynamicImage.RegisterValueProperty(typeof(PdnWavesEffect), nameof(Amplitude), DynamicImagePropertyOptions.None, 100f);
                // A minimum of float.Epsilon keeps the wave length strictly above zero. Because
                // the maximum is float.MaxValue, only the lower bound has any effect.
                WaveLengthProperty = DynamicImage.RegisterValueProperty(typeof(PdnWavesEffect), "WaveLength", DynamicImagePropertyOptions.None, 100f, float.Epsilon, float.MaxValue);
                LobesProperty = DynamicImage.RegisterValueProperty(typeof(PdnWavesEffect), nameof(Lobes), DynamicImagePropertyOptions.None, 6f, 1f, 64f);
                DampingProperty = DynamicImage.RegisterValueProperty(typeof(PdnWavesEffect), nameof(Damping), DynamicImagePropertyOptions.None, 0f, 0f, 100f);
                AngleProperty = DynamicImage.RegisterValueProperty(typeof(PdnWavesEffect), nameof(Angle), DynamicImagePropertyOptions.None, 0f, -180f, 180f);
                PhaseProperty = DynamicImage.RegisterValueProperty(typeof(PdnWavesEffect), nameof(Phase), DynamicImagePropertyOptions.None, 0f, -360f, 360f);
                CenterProperty = DynamicImage.RegisterValueProperty(typeof(PdnWavesEffect), nameof(Center), DynamicImagePropertyOptions.None, new Point2Float(0f, 0f));
                BoundsProperty = DynamicImage.RegisterValueProperty(typeof(PdnWavesEffect), nameof(Bounds), DynamicImagePropertyOptions.None, RectFloat.Zero);
                // This changes the inherited EdgeMode default to Mirror for this effect type only,
                // without touching the registration in the base class.
                DynamicImage.OverrideValuePropertyDefault(EdgeModeProperty, typeof(PdnWavesEffect), PdnDistortionEdgeMode.Mirror);
            }

            /// <summary>
            /// Only Impl.CreateProperties constructs this, passing itself as the implementation
            /// whose values the accessors read and write.
            /// </summary>
            internal Props(Impl impl)
                : base(impl)
            {
            }

            /// <summary>
            /// Gets the display name of the effect.
            /// </summary>
            public override string DisplayName => PdnResources.GetString("WavesEffect.Name");

            /// <summary>
            /// Gets the category to which the effect belongs.
            /// </summary>
            public override string Category => EffectCategories.Filter;

            /// <summary>
            /// Gets a description of the effect.
            /// </summary>
            public override string Description => "Displaces the image along a wave, whose shape is chosen from a set of waveforms and whose wavefronts can be arranged as parallel bands, rings, spokes, a spiral, or a ripple running in from the edges.";

            /// <summary>
            /// Gets access to the "Pattern" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<PdnWavesPattern> Pattern => CreatePropertyAccessor<PdnWavesPattern>(PatternProperty);

            /// <summary>
            /// Gets access to the "Waveform" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<PdnWavesWaveform> Waveform => CreatePropertyAccessor<PdnWavesWaveform>(WaveformProperty);

            /// <summary>
            /// Gets access to the "Amplitude" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<float> Amplitude => CreatePropertyAccessor<float>(AmplitudeProperty);

            /// <summary>
            /// Gets access to the "WaveLength" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<float> WaveLength => CreatePropertyAccessor<float>(WaveLengthProperty);

            /// <summary>
            /// Gets access to the "Lobes" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<float> Lobes => CreatePropertyAccessor<float>(LobesProperty);

            /// <summary>
            /// Gets access to the "Damping" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<float> Damping => CreatePropertyAccessor<float>(DampingProperty);

            /// <summary>
            /// Gets access to the "Angle" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<float> Angle => CreatePropertyAccessor<float>(AngleProperty);

            /// <summary>
            /// Gets access to the "Phase" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<float> Phase => CreatePropertyAccessor<float>(PhaseProperty);

            /// <summary>
            /// Gets access to the "Center" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<Point2Float> Center => CreatePropertyAccessor<Point2Float>(CenterProperty);

            /// <summary>
            /// Gets access to the "Bounds" property.
            /// </summary>
            public DynamicImage.ValuePropertyAccessor<RectFloat> Bounds => CreatePropertyAccessor<RectFloat>(BoundsProperty);
        }

        /// <summary>
        /// Translates the effect's properties into MaxSampleOffset and into the settings of each
        /// PdnWavesSampleMap it creates.
        /// </summary>
        internal sealed class Impl
            : PdnDistortionEffect.Impl<Props>
        {
            public Impl(Type? ownerType, IDeviceContext deviceContext)
                : base(ownerType, deviceContext)
            {
            }

            protected override DynamicImage.Props CreateProperties() => new Props(this);

            protected override void OnUpdatingOutput()
            {
                // MaxSampleOffset must be set before base.OnUpdatingOutput runs so that the base
                // class sees the value for the current amplitude, pattern and angle. Wave length,
                // waveform and the other settings do not affect it.
                MaxSampleOffset = PdnWavesSampleMap.GetMaxSampleOffset(Properties.Amplitude.GetValue(), Properties.Pattern.GetValue(), Properties.Angle.GetValue());
                base.OnUpdatingOutput();
            }

            /// <summary>
            /// Each call builds a fresh PdnWavesSampleMap and wires the given scene-position image
            /// into its ScenePosition input. The per-wave settings are filled in later by
            /// OnUpdateSampleMap.
            /// </summary>
            protected override IDeviceImage OnCreateSampleMap(IDeviceContext deviceContext, int sampleMapIndex, int sampleMapCount, IDeviceImage scenePosition)
            {
                PdnWavesSampleMap sampleMap = new PdnWavesSampleMap(deviceContext);
                sampleMap.Properties.ScenePosition.Set(scenePosition, true);
                return sampleMap;
            }

            /// <summary>
            /// The cast to PdnWavesSampleMap holds only if the image passed in was made by
            /// OnCreateSampleMap. Any other image type would throw InvalidCastException here.
            /// </summary>
            protected override void OnUpdateSampleMap(IDeviceContext deviceContext, IDeviceImage sampleMap, int sampleMapIndex, int sampleMapCount) => OnUpdateSampleMap(deviceContext, (PdnWavesSampleMap)sampleMap, sampleMapIndex, sampleMapCount);

            /// <summary>
            /// All ten settings are copied on every update, and each sample map receives the same
            /// values whatever its index.
            /// </summary>
            private void OnUpdateSampleMap(IDeviceContext deviceContext, PdnWavesSampleMap sampleMap, int sampleMapIndex, int sampleMapCount)
            {
                sampleMap.Properties.Pattern.SetValue(Properties.Pattern.GetValue());
                sampleMap.Properties.Waveform.SetValue(Properties.Waveform.GetValue());
                sampleMap.Properties.Amplitude.SetValue(Properties.Amplitude.GetValue());
                // Wave length, lobes and damping are clamped again to their registered ranges, so
                // the sample map never receives a value outside them even if one was stored. For
                // example, Lobes 100 becomes 64, Damping -5 becomes 0 and WaveLength 0 becomes
                // float.Epsilon.
                sampleMap.Properties.WaveLength.SetValue(Math.Clamp(Properties.WaveLength.GetValue(), float.Epsilon, float.MaxValue));
                sampleMap.Properties.Lobes.SetValue(Math.Clamp(Properties.Lobes.GetValue(), 1f, 64f));
                sampleMap.Properties.Damping.SetValue(Math.Clamp(Properties.Damping.GetValue(), 0f, 100f));
                // Angle, phase, amplitude, center and bounds are passed through unchanged, with no
                // clamping.
                sampleMap.Properties.Angle.SetValue(Properties.Angle.GetValue());
                sampleMap.Properties.Phase.SetValue(Properties.Phase.GetValue());
                sampleMap.Properties.Center.SetValue(Properties.Center.GetValue());
                sampleMap.Properties.Bounds.SetValue(Properties.Bounds.GetValue());
            }
        }
    }
}
