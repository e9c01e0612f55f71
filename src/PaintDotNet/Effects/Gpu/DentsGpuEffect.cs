/*
 * Wraps a dents distortion as a GPU image effect. It declares five noise sliders plus quality and
 * seed settings and lays out their controls. OnCreateOutput builds a PdnDentsEffect on the device
 * context, with the source image as its input. OnUpdateOutput copies the token's values into that
 * effect, adding a center and scale taken from the selection bounds. Each token change requests a
 * recreated output, and OnInvalidateDeviceResources releases the effect so it can be rebuilt for a
 * new context.
 */
using System;
using System.Collections.Generic;
using PaintDotNet;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class DentsGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// The same enum values key the property collection, the UI settings and the token reads,
        /// so a renamed member must change in all three places.
        /// </summary>
        private enum PropertyNames
        {
            NoiseScale,
            NoiseRefraction,
            NoiseDetail,
            NoiseTurbulence,
            NoiseAngle,
            Quality,
            Seed
        }

        /// <summary>
        /// Passed to the effect as NoiseSeedInstance when the output is created, separately from
        /// the Seed property read on each update.
        /// </summary>
        private byte instanceSeed;
        /// <summary>
        /// Null until OnCreateOutput runs; OnUpdateOutput dereferences it without a check, so
        /// output creation must come first.
        /// </summary>
        private PdnDentsEffect? dentsEffect;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new DoubleProperty(PropertyNames.NoiseScale, 25, 0, 200),
                new DoubleProperty(PropertyNames.NoiseRefraction, 50, 0, 200),
                new DoubleProperty(PropertyNames.NoiseDetail, 10, 0, 100),
                new DoubleProperty(PropertyNames.NoiseTurbulence, 10, 0, 100),
                new DoubleProperty(PropertyNames.NoiseAngle, 0, -180, 180),
            ];

            // Quality's default and bounds come from the GPU quality app setting rather than
            // constants, so they follow that setting's current value and limits.
            IScalarAppSetting<int> qualitySetting = DefaultQualityLevelGpu;
            props.Add(new Int32Property(PropertyNames.Quality, qualitySetting.Value, qualitySetting.MinValue, qualitySetting.MaxValue));
            // Seed spans 0 to 255 and starts at 0; the dialog shows it as a button instead of a
            // slider.
            props.Add(new Int32Property(PropertyNames.Seed, 0, 0, 255));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = base.OnCreateConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.NoiseScale, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DentsEffect.ConfigDialog.ScaleLabel"));
            configUI.SetPropertyControlValue(PropertyNames.NoiseScale, ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.NoiseScale, ControlInfoPropertyNames.SliderShowTickMarks, true);

            configUI.SetPropertyControlValue(PropertyNames.NoiseRefraction, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DentsEffect.ConfigDialog.RefractionLabel"));
            configUI.SetPropertyControlValue(PropertyNames.NoiseRefraction, ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.NoiseRefraction, ControlInfoPropertyNames.SliderShowTickMarks, true);

            configUI.SetPropertyControlValue(PropertyNames.NoiseDetail, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DentsEffect.ConfigDialog.DetailLabel"));
            configUI.SetPropertyControlValue(PropertyNames.NoiseDetail, ControlInfoPropertyNames.ShowUpDownControl, false);

            configUI.SetPropertyControlValue(PropertyNames.NoiseTurbulence, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DentsEffect.ConfigDialog.TurbulenceLabel"));
            configUI.SetPropertyControlValue(PropertyNames.NoiseTurbulence, ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.NoiseTurbulence, ControlInfoPropertyNames.SliderShowTickMarks, true);

            configUI.SetPropertyControlType(PropertyNames.NoiseAngle, PropertyControlType.AngleChooser);
            configUI.SetPropertyControlValue(PropertyNames.NoiseAngle, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DentsEffect.ConfigDialog.AngleLabel"));

            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DentsEffect.ConfigDialog.QualityLabel"));
            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.ShowUpDownControl, false);

            // The display name is blank, so the button text is the only label the seed gets.
            configUI.SetPropertyControlType(PropertyNames.Seed, PropertyControlType.IncrementButton);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.ButtonText, PdnResources.GetString("DentsEffect.ConfigDialog.SeedButtonText"));

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the effect built on the old context before the base class runs, so the next
            // OnCreateOutput makes a new one on the current device.
            DisposableUtil.Free(ref dentsEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            dentsEffect = new PdnDentsEffect(deviceContext);
            dentsEffect.Properties.Input.Set(Environment.SourceImage);
            dentsEffect.Properties.NoiseSeedInstance.SetValue(instanceSeed);
            return dentsEffect;
        }

        /// <summary>
        /// Every change, whichever property it touches, requests a recreated output rather than an
        /// in-place adjustment of the existing effect.
        /// </summary>
        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken? oldToken, PropertyBasedEffectConfigToken newToken)
        {
            return InspectTokenAction.RecreateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double noiseScale = Token.GetProperty<DoubleProperty>(PropertyNames.NoiseScale).Value;
            double noiseRefraction = Token.GetProperty<DoubleProperty>(PropertyNames.NoiseRefraction).Value;
            double noiseDetail = Token.GetProperty<DoubleProperty>(PropertyNames.NoiseDetail).Value;
            double noiseTurbulence = Token.GetProperty<DoubleProperty>(PropertyNames.NoiseTurbulence).Value;
            double noiseAngle = Token.GetProperty<DoubleProperty>(PropertyNames.NoiseAngle).Value;
            int noiseSeed = Token.GetProperty<Int32Property>(PropertyNames.Seed).Value;
            int quality = Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            // Noise placement follows the selection's bounding rectangle, not the whole image.
            RectInt32 renderRect = Environment.Selection.RenderBounds;

            // Scale is the shorter side and the center is the rectangle's midpoint; for bounds at
            // (100, 50) sized 800 by 600, scale is 600 and the center is (500, 350).
            float scale = Math.Min(renderRect.Width, renderRect.Height);
            Point2Float noiseCenter = ((RectFloat)renderRect).Center;

            dentsEffect.Properties.NoiseCenter.SetValue(noiseCenter);
            dentsEffect.Properties.Scale.SetValue(scale);
            dentsEffect.Properties.NoiseScale.SetValue((float)noiseScale);
            dentsEffect.Properties.NoiseRefraction.SetValue((float)noiseRefraction);
            dentsEffect.Properties.NoiseDetail.SetValue((float)noiseDetail);
            dentsEffect.Properties.NoiseTurbulence.SetValue((float)noiseTurbulence);
            dentsEffect.Properties.NoiseAngle.SetValue((float)noiseAngle);
            // The user seed goes in as the token's int, 0 to 255, next to the NoiseSeedInstance
            // value set at creation.
            dentsEffect.Properties.NoiseSeed.SetValue(noiseSeed);
            dentsEffect.Properties.Quality.SetValue(quality);

            // The base update runs only after every property is set, so it sees the complete
            // configuration.
            base.OnUpdateOutput(deviceContext);
        }
    }
}
