/*
 * Sets up and drives a GPU waves distortion of the selected area. OnCreatePropertyCollection
 * declares the user settings and rules that lock settings the chosen pattern cannot use, and
 * OnCreateConfigUI shapes the controls for them. OnCreateOutput builds the device effect on the
 * source image, and OnUpdateOutput turns each token's percentages and offsets into pixel values
 * based on the selection bounds. OnUpdateOutput dereferences wavesEffect without a check, so it
 * needs OnCreateOutput to have run on the current device; OnInvalidateDeviceResources passes the
 * effect to DisposableUtil.Free when device resources go away.
 */
using ComputeSharp.D2D1.Interop;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.Resources;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PdnDirect2D = PaintDotNet.Direct2D1;
using System;
using System.Collections.Generic;
using System.Linq;
using static System.Math;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Property-based GPU effect whose single device effect is configured again from the token on
    /// every change rather than rebuilt.
    /// </summary>
    internal sealed class WavesGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Keys for every setting; the same values name the properties, the UI controls and the
        /// token lookups in OnUpdateOutput, so all three must stay in step.
        /// </summary>
        private enum PropertyNames
        {
            Pattern,
            Waveform,
            Amplitude,
            WaveLength,
            Lobes,
            Damping,
            Angle,
            Phase,
            Center,
            EdgeMode,
            Quality,
        }

        /// <summary>
        /// Device effect tied to one device context: created in OnCreateOutput, passed to
        /// DisposableUtil.Free by reference in OnInvalidateDeviceResources, and read with the
        /// null-forgiving operator in OnUpdateOutput.
        /// </summary>
        private PdnWavesEffect? wavesEffect;

        /// <summary>
        /// Amplitude and WaveLength are percentages of the selection's shorter side, and Center is
        /// measured in half-widths and half-heights of the selection, as OnUpdateOutput shows. The
        /// EdgeMode default index 2 selects Mirror in the listed choices.
        /// </summary>
        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                StaticListChoiceProperty.CreateForEnum<PdnWavesPattern>(PropertyNames.Pattern, PdnWavesPattern.Linear),
                StaticListChoiceProperty.CreateForEnum<PdnWavesWaveform>(PropertyNames.Waveform, PdnWavesWaveform.Sine),
                new DoubleProperty(PropertyNames.Amplitude, 10.0, -50, 50),
                new DoubleProperty(PropertyNames.WaveLength, 10.0, 0.5, 200),
                new Int32Property(PropertyNames.Lobes, 6, 1, 64),
                new DoubleProperty(PropertyNames.Damping, 0, 0, 100),
                new DoubleProperty(PropertyNames.Angle, 0, -180, 180),
                new DoubleProperty(PropertyNames.Phase, 0, -180, 180),
                new DoubleVectorProperty(PropertyNames.Center, new(0.0, 0.0), new(-2, -2), new(+2, +2)),
                new StaticListChoiceProperty(PropertyNames.EdgeMode, new object[] { PdnDistortionEdgeMode.Clamp, PdnDistortionEdgeMode.Wrap, PdnDistortionEdgeMode.Mirror, PdnDistortionEdgeMode.Transparent}, 2),
            ];

            // Quality's default, minimum and maximum come from the app's GPU quality setting, so
            // its range follows that setting.
            IScalarAppSetting<int> quality = this.DefaultQualityLevelGpu;
            props.Add(new Int32Property(PropertyNames.Quality, quality.Value, quality.MinValue, quality.MaxValue));

            // One rule per capability; a setting gets a rule only when some pattern lacks the
            // matching capability.
            List<PropertyCollectionRule> rules = [];

            AddCapabilityRule(rules, PropertyNames.Angle, PdnWavesPatternCapabilities.Angle);
            AddCapabilityRule(rules, PropertyNames.Center, PdnWavesPatternCapabilities.Center);
            AddCapabilityRule(rules, PropertyNames.WaveLength, PdnWavesPatternCapabilities.WaveLength);
            AddCapabilityRule(rules, PropertyNames.Lobes, PdnWavesPatternCapabilities.Lobes);
            AddCapabilityRule(rules, PropertyNames.Damping, PdnWavesPatternCapabilities.Damping);

            return new(props, rules);
        }

        /// <summary>
        /// Gathers every pattern that does not report the given capability and binds the target
        /// setting's read-only state to the Pattern property taking any of those values. If every
        /// pattern has the capability, the list stays empty and no rule is added.
        /// </summary>
        private static void AddCapabilityRule(List<PropertyCollectionRule> rules, PropertyNames targetPropertyName, PdnWavesPatternCapabilities capability)
        {
            List<(object propertyValue, object? boundValue)> rule = [];

            foreach (PdnWavesPattern pattern in Enum.GetValues<PdnWavesPattern>())
            {
                if (!pattern.GetCapabilities().HasFlag(capability))
                {
                    // Each entry pairs the Pattern property with one pattern value that triggers
                    // the read-only state.
                    rule.Add((PropertyNames.Pattern, pattern));
                }
            }

            if (rule.Count > 0)
            {
                rules.Add(new ReadOnlyBoundToNameValuesRule(targetPropertyName, false, rule));
            }
        }

        /// <summary>
        /// Builds the default UI, then sets labels, control types, step sizes and the centre
        /// picker's backdrop for each setting.
        /// </summary>
        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo controlInfo = CreateDefaultConfigUI(props);

            // The empty display name, collapsed name and missing header line give the pattern
            // chooser a compact label.
            controlInfo.SetPropertyControlValue(PropertyNames.Pattern, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(PropertyNames.Pattern, ControlInfoPropertyNames.CollapsedDisplayName, PdnResources.GetString("WavesEffect.Pattern.Text"));
            controlInfo.SetPropertyControlValue(PropertyNames.Pattern, ControlInfoPropertyNames.ShowHeaderLine, false);
            PropertyControlInfo waveShapeControl = controlInfo.FindControlForPropertyName(PropertyNames.Pattern);
            waveShapeControl.ControlType.Value = PropertyControlType.RadioButton;
            // Gives each pattern value its localized name so the radio buttons show readable text.
            foreach (var kvp in EnumLocalizer.Create(typeof(PdnWavesPattern)).GetLocalizedEnumValues())
            {
                waveShapeControl.SetValueDisplayName(kvp.EnumValue, kvp.LocalizedName);
            }

            controlInfo.SetPropertyControlValue(PropertyNames.Waveform, ControlInfoPropertyNames.DisplayName, string.Empty);
            controlInfo.SetPropertyControlValue(PropertyNames.Waveform, ControlInfoPropertyNames.CollapsedDisplayName, PdnResources.GetString("WavesEffect.Waveform.Text"));
            controlInfo.SetPropertyControlValue(PropertyNames.Waveform, ControlInfoPropertyNames.ShowHeaderLine, false);
            PropertyControlInfo waveformControl = controlInfo.FindControlForPropertyName(PropertyNames.Waveform);
            waveformControl.ControlType.Value = PropertyControlType.RadioButton;
            foreach (var kvp in EnumLocalizer.Create(typeof(PdnWavesWaveform)).GetLocalizedEnumValues())
            {
                waveformControl.SetValueDisplayName(kvp.EnumValue, kvp.LocalizedName);
            }

            // Amplitude steps of 0.25 and slider steps of 0.1 and 2.5 are in percent of the
            // shorter selection side.
            controlInfo.SetPropertyControlValue(PropertyNames.Amplitude, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("WavesEffect.Amplitude.Text"));
            controlInfo.SetPropertyControlValue(PropertyNames.Amplitude, ControlInfoPropertyNames.ShowResetButton, false);
            controlInfo.SetPropertyControlValue(PropertyNames.Amplitude, ControlInfoPropertyNames.UpDownIncrement, 0.25);
            controlInfo.SetPropertyControlValue(PropertyNames.Amplitude, ControlInfoPropertyNames.SliderLargeChange, 2.5);
            controlInfo.SetPropertyControlValue(PropertyNames.Amplitude, ControlInfoPropertyNames.SliderSmallChange, 0.1);

            controlInfo.SetPropertyControlValue(PropertyNames.WaveLength, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("WavesEffect.WaveLength.Text"));
            controlInfo.SetPropertyControlValue(PropertyNames.WaveLength, ControlInfoPropertyNames.ShowResetButton, false);
            // WaveLength spans 0.5 to 200 percent, so an exponential slider leaves more travel for
            // small values.
            controlInfo.SetPropertyControlValue(PropertyNames.WaveLength, ControlInfoPropertyNames.UseExponentialScale, true);
            controlInfo.SetPropertyControlValue(PropertyNames.WaveLength, ControlInfoPropertyNames.SliderSmallChange, 0.1);

            // Lobes is an integer from 1 to 64, so its steps are whole numbers.
            controlInfo.SetPropertyControlValue(PropertyNames.Lobes, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("WavesEffect.Lobes.Text"));
            controlInfo.SetPropertyControlValue(PropertyNames.Lobes, ControlInfoPropertyNames.ShowResetButton, false);
            controlInfo.SetPropertyControlValue(PropertyNames.Lobes, ControlInfoPropertyNames.UpDownIncrement, 1);
            controlInfo.SetPropertyControlValue(PropertyNames.Lobes, ControlInfoPropertyNames.SliderLargeChange, 4);
            controlInfo.SetPropertyControlValue(PropertyNames.Lobes, ControlInfoPropertyNames.SliderSmallChange, 1);

            controlInfo.SetPropertyControlValue(PropertyNames.Damping, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("WavesEffect.Damping.Text"));
            controlInfo.SetPropertyControlValue(PropertyNames.Damping, ControlInfoPropertyNames.ShowResetButton, false);
            controlInfo.SetPropertyControlValue(PropertyNames.Damping, ControlInfoPropertyNames.UpDownIncrement, 1.0);
            controlInfo.SetPropertyControlValue(PropertyNames.Damping, ControlInfoPropertyNames.SliderLargeChange, 10.0);
            controlInfo.SetPropertyControlValue(PropertyNames.Damping, ControlInfoPropertyNames.SliderSmallChange, 1.0);

            // Angle and Phase both range from -180 to 180 degrees and use the angle chooser.
            controlInfo.SetPropertyControlType(PropertyNames.Angle, PropertyControlType.AngleChooser);
            controlInfo.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("WavesEffect.Angle.Text"));

            controlInfo.SetPropertyControlType(PropertyNames.Phase, PropertyControlType.AngleChooser);
            controlInfo.SetPropertyControlValue(PropertyNames.Phase, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("WavesEffect.Phase.Text"));

            // Centre steps are fractions of the selection's half-size: 0.05 moves the point by 5
            // percent of a half-width or half-height.
            controlInfo.SetPropertyControlValue(PropertyNames.Center, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("WavesEffect.Center.Text"));
            controlInfo.SetPropertyControlValue(PropertyNames.Center, ControlInfoPropertyNames.ShowResetButton, false);
            controlInfo.SetPropertyControlValue(PropertyNames.Center, ControlInfoPropertyNames.UpDownIncrementX, 0.05);
            controlInfo.SetPropertyControlValue(PropertyNames.Center, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
            controlInfo.SetPropertyControlValue(PropertyNames.Center, ControlInfoPropertyNames.SliderSmallChangeX, 0.01);
            controlInfo.SetPropertyControlValue(PropertyNames.Center, ControlInfoPropertyNames.UpDownIncrementY, 0.05);
            controlInfo.SetPropertyControlValue(PropertyNames.Center, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
            controlInfo.SetPropertyControlValue(PropertyNames.Center, ControlInfoPropertyNames.SliderSmallChangeY, 0.01);
            // The backdrop is the source image clipped to the selection bounds and tagged with the
            // document's colour profile, so the picker shows the same area the Center offset is
            // measured against.
            RectInt32 selectionBounds = Environment.Selection.RenderBounds;
            var centerOffsetMap = IccBitmapSource.Create(Environment.GetSourceBitmap().CreateClipper(selectionBounds), Environment.Document.ColorProfile);
            controlInfo.SetPropertyControlValue(PropertyNames.Center, ControlInfoPropertyNames.StaticImageUnderlay, centerOffsetMap);

            controlInfo.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.DisplayName, string.Empty);
            // The edge-mode labels reuse the Polar Inversion strings; Mirror is shown with the
            // Reflect text.
            controlInfo.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.CollapsedDisplayName, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.DisplayName"));
            controlInfo.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.ShowHeaderLine, false);
            PropertyControlInfo edgeModeControl = controlInfo.FindControlForPropertyName(PropertyNames.EdgeMode);
            edgeModeControl.SetValueDisplayName(PdnDistortionEdgeMode.Clamp, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Clamp.DisplayName"));
            edgeModeControl.SetValueDisplayName(PdnDistortionEdgeMode.Wrap, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Wrap.DisplayName"));
            edgeModeControl.SetValueDisplayName(PdnDistortionEdgeMode.Mirror, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Reflect.DisplayName"));
            edgeModeControl.SetValueDisplayName(PdnDistortionEdgeMode.Transparent, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Transparent.DisplayName"));

            controlInfo.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("WavesEffect.Quality.Text"));
            controlInfo.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.ShowResetButton, false);

            return controlInfo;
        }

        /// <summary>
        /// Frees the device effect before the base class releases its own device resources.
        /// </summary>
        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.wavesEffect);

            base.OnInvalidateDeviceResources();
        }

        /// <summary>
        /// Builds the effect on the given device context and feeds it the environment's source
        /// image; the effect itself is the output image, and OnUpdateOutput fills in its
        /// parameters.
        /// </summary>
        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.wavesEffect = new(deviceContext);
            this.wavesEffect.Properties.Input.Set(this.Environment.SourceImage);
            return this.wavesEffect;
        }

        /// <summary>
        /// Every token change only updates the existing output, so the effect object is kept and
        /// its properties are set again.
        /// </summary>
        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken? oldToken, PropertyBasedEffectConfigToken newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            PdnWavesPattern pattern = (PdnWavesPattern)this.Token.GetProperty<StaticListChoiceProperty>(PropertyNames.Pattern).Value;
            PdnWavesWaveform waveform = (PdnWavesWaveform)this.Token.GetProperty<StaticListChoiceProperty>(PropertyNames.Waveform).Value;
            int lobes = this.Token.GetProperty<Int32Property>(PropertyNames.Lobes).Value;
            double amplitudePercent = this.Token.GetProperty<DoubleProperty>(PropertyNames.Amplitude).Value;
            double waveLengthPercent = this.Token.GetProperty<DoubleProperty>(PropertyNames.WaveLength).Value;
            double dampingPercent = this.Token.GetProperty<DoubleProperty>(PropertyNames.Damping).Value;
            double angleDegrees = this.Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;
            double phaseDegrees = this.Token.GetProperty<DoubleProperty>(PropertyNames.Phase).Value;
            Vector2Double center = this.Token.GetProperty<DoubleVectorProperty>(PropertyNames.Center).Value;
            PdnDistortionEdgeMode edgeMode = (PdnDistortionEdgeMode)this.Token.GetProperty<StaticListChoiceProperty>(PropertyNames.EdgeMode).Value;
            int quality = this.Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            // Pixel sizes come from the selection bounds. For a 400 by 300 selection, scale is
            // 300, radii are (200, 150) and the base centre is the selection's midpoint.
            RectFloat selection = (RectFloat)this.Environment.Selection.RenderBounds;
            double scale = Math.Min(selection.Width, selection.Height);
            Vector2Float radii = (Vector2Float)selection.Size / 2.0f;
            Point2Float selectionCenter = selection.Center;

            PdnWavesPatternCapabilities capabilities = pattern.GetCapabilities();

            // Only patterns with the Center capability move the centre; other patterns keep the
            // selection's midpoint. With radii (200, 150), a Center of (0.5, -1) shifts the point
            // by (100, -150) pixels.
            if (capabilities.HasFlag(PdnWavesPatternCapabilities.Center))
            {
                selectionCenter += radii * (Vector2Float)center;
            }

            this.wavesEffect!.Properties.Pattern.SetValue(pattern);
            this.wavesEffect!.Properties.Waveform.SetValue(waveform);
            this.wavesEffect!.Properties.Lobes.SetValue(lobes);
            this.wavesEffect!.Properties.Bounds.SetValue(selection);
            this.wavesEffect!.Properties.Center.SetValue(selectionCenter);
            // Percentages become pixels of the shorter side: with scale 300, an amplitude of 10
            // gives 30 pixels and a negative amplitude gives a negative pixel value.
            this.wavesEffect!.Properties.Amplitude.SetValue((float)(scale * amplitudePercent / 100));
            this.wavesEffect!.Properties.WaveLength.SetValue((float)(scale * waveLengthPercent / 100));
            // Damping, angle and phase are passed through unscaled; angle and phase stay in
            // degrees.
            this.wavesEffect!.Properties.Damping.SetValue((float)dampingPercent);
            this.wavesEffect!.Properties.Angle.SetValue((float)angleDegrees);
            this.wavesEffect!.Properties.Phase.SetValue((float)phaseDegrees);
            this.wavesEffect!.Properties.EdgeMode.SetValue(edgeMode);
            this.wavesEffect!.Properties.Quality.SetValue(quality);

            // The base update runs after all effect properties are set.
            base.OnUpdateOutput(deviceContext);
        }
    }
}
