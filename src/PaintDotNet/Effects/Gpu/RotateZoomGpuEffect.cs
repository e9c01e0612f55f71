/*
 * Wraps a PdnRotateZoomEffect around the source image as a GPU effect in the DoNotDisplay
 * category, driven by six settings: roll and rotation, offset, zoom, quality, tiling and sampling.
 * OnCreatePropertyCollection fixes each setting's default and range. OnCreateConfigUI gives each
 * setting a localized label, a control type and step sizes. OnCreateOutput builds the device
 * effect and keeps it in a field, and OnUpdateOutput copies the token's values into that same
 * effect, so OnCreateOutput must run before it. OnInvalidateDeviceResources releases the stored
 * effect.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu
{
    [EffectCategory(EffectCategory.DoNotDisplay)]
    internal sealed class RotateZoomGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Holds the device effect built in OnCreateOutput; it stays null until then, and
        /// OnUpdateOutput dereferences it with the null-forgiving operator.
        /// </summary>
        private PdnRotateZoomEffect? rotateZoomEffect;

        /// <summary>
        /// These members key the property collection, the UI setup and the token reads in
        /// OnUpdateOutput, so one name must stay the same in all three places.
        /// </summary>
        private enum PropertyNames
        {
            RollAndRotate,
            Offset,
            Zoom,
            SamplingMode,
            Quality,
            TilingMode
        };

        public static string StaticName =>
            PdnResources.GetString("RotateZoomEffect.Name");

        public static ImageResource StaticImage =>
            UIImageResource.Get("Icons.MenuLayersRotateZoomIcon").ImageResource;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Roll and rotation share one vector: X and Y run from -180 to 180 and Z from 0 to 90,
            // all defaulting to zero. Offset allows -10 to 10 on each axis, and zoom allows 0.06
            // to 16 with a default of 1. Quality takes its default and bounds from
            // DefaultQualityLevelGpu. Tiling offers Transparent, Wrap and Mirror, with index 0
            // (Transparent) as the default. Sampling gets one choice per PdnDistortionSamplingMode
            // value and defaults to Linear.
            List<Property> props =
            [
                new DoubleVector3Property(
                    PropertyNames.RollAndRotate,
                    new Vector3Double(),
                    new Vector3Double(-180, -180, 0),
                    new Vector3Double(180, 180, 90)),

                new DoubleVectorProperty(
                    PropertyNames.Offset,
                    new Vector2Double(),
                    new Vector2Double(-10.0, -10.0),
                    new Vector2Double(10.0, 10.0)),

                new DoubleProperty(
                    PropertyNames.Zoom,
                    1,
                    0.06,
                    16),

                new Int32Property(
                    PropertyNames.Quality,
                    DefaultQualityLevelGpu.Value,
                    DefaultQualityLevelGpu.MinValue,
                    DefaultQualityLevelGpu.MaxValue),

                new StaticListChoiceProperty(
                    PropertyNames.TilingMode,
                    new object[] { PdnDistortionEdgeMode.Transparent, PdnDistortionEdgeMode.Wrap, PdnDistortionEdgeMode.Mirror },
                    0),

                StaticListChoiceProperty.CreateForEnum(
                    PropertyNames.SamplingMode,
                    PdnDistortionSamplingMode.Linear),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            // Starts from the default UI built from the collection and changes each setting's
            // control in place, then returns the same object.
            var configUI = CreateDefaultConfigUI(props);

            // RollAndRotate
            {
                var p = PropertyNames.RollAndRotate;
                // A roll ball with sliders edits all three components of the roll vector from one
                // control.
                configUI.SetPropertyControlType(p, PropertyControlType.RollBallAndSliders);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("RotateZoomEffectConfigDialog.HeaderRoll.Text"));
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowHeaderLine, false);
            }

            // Offset
            {
                var p = PropertyNames.Offset;
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("RotateZoomEffectConfigDialog.HeaderPan.Text"));
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowHeaderLine, false);
                // Both axes get the same steps: the sliders move by 0.25 or 0.05, and the up-down
                // boxes move by 0.01 within the -10 to 10 range.
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.UpDownIncrementY, 0.01);
                // The source bitmap is wrapped with the document's color profile and shown as a
                // backdrop under the offset control.
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.StaticImageUnderlay, IccBitmapSource.Create(Environment.GetSourceBitmap(), Environment.Document.ColorProfile));
            }

            // Zoom
            {
                var p = PropertyNames.Zoom;
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("RotateZoomEffectConfigDialog.HeaderZoom.Text"));
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowHeaderLine, false);
                // Zoom is shown as a percentage, so the default of 1 appears as 100 percent. It
                // steps by 0.25 or 0.05 on the slider and by 0.01 in the up-down box.
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowPercentage, true);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.SliderLargeChange, 0.25);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.SliderSmallChange, 0.05);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.UpDownIncrement, 0.01);
            }

            // TilingMode
            {
                var p = PropertyNames.TilingMode;
                // The caption goes into Description and DisplayName stays empty. The control type
                // is then switched to a drop-down.
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.DisplayName, string.Empty);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.Description, PdnResources.GetString("RotateZoomEffectConfigDialog.TilingMode.Text"));
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowHeaderLine, false);
                configUI.SetPropertyControlType(p, PropertyControlType.DropDown);
                // The tiling control has to be found here because each of its three enum values
                // gets a localized name right after.
                var wfc = configUI.FindControlForPropertyName(p).NotNull();
                wfc.SetValueDisplayName(PdnDistortionEdgeMode.Transparent, PdnResources.GetString("RotateZoomEffectConfigDialog.TilingMode.Transparent.Text"));
                wfc.SetValueDisplayName(PdnDistortionEdgeMode.Wrap, PdnResources.GetString("RotateZoomEffectConfigDialog.TilingMode.Wrap.Text"));
                wfc.SetValueDisplayName(PdnDistortionEdgeMode.Mirror, PdnResources.GetString("RotateZoomEffectConfigDialog.TilingMode.Mirror.Text"));
            }

            // SamplingMode
            {
                var p = PropertyNames.SamplingMode;
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.DisplayName, string.Empty);
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.Description, PdnResources.GetString("RotateZoomEffectConfigDialog.SamplingMode.Text"));
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowHeaderLine, false);
                configUI.SetPropertyControlType(p, PropertyControlType.DropDown);
                var wfc = configUI.FindControlForPropertyName(p).NotNull();
                // Display names are set only for Linear and Point.
                wfc.SetValueDisplayName(PdnDistortionSamplingMode.Linear, PdnResources.GetString("PdnDistortionSamplingMode.Linear"));
                wfc.SetValueDisplayName(PdnDistortionSamplingMode.Point, PdnResources.GetString("PdnDistortionSamplingMode.Point"));
            }

            // Quality
            {
                var p = PropertyNames.Quality;
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("RotateZoomEffectConfigDialog.Quality.Text"));
                configUI.SetPropertyControlValue(p, ControlInfoPropertyNames.ShowHeaderLine, false);
            }

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases this class's effect before the base class releases its own device
            // resources.
            DisposableUtil.Free(ref rotateZoomEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // The new effect is bound to the given device context and stored so that
            // OnUpdateOutput can set its properties.
            rotateZoomEffect = new PdnRotateZoomEffect(deviceContext);

            // The effect reads from the environment's source image and is itself returned as the
            // output image.
            rotateZoomEffect.Properties.Input.Set(Environment.SourceImage);

            return rotateZoomEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Returns Invalidate for every token change, without comparing the old and new tokens,
            // even when either of them is null.
            return InspectTokenAction.Invalidate;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // Reads all six values from the current token. The two choice properties hold boxed
            // enum values, which are cast back to PdnDistortionSamplingMode and
            // PdnDistortionEdgeMode.
            Vector3Double roll = Token.GetProperty<DoubleVector3Property>(PropertyNames.RollAndRotate).Value;
            Vector2Double offset = Token.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;
            double zoom = Token.GetProperty<DoubleProperty>(PropertyNames.Zoom).Value;
            PdnDistortionSamplingMode samplingMode = (PdnDistortionSamplingMode)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.SamplingMode).Value!;
            int quality = Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;
            PdnDistortionEdgeMode edgeMode = (PdnDistortionEdgeMode)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.TilingMode).Value!;

            // The double vector and scalar values are narrowed to float for the device effect; for
            // example, a zoom of 1.5 becomes 1.5f.
            rotateZoomEffect!.Properties.Roll.SetValue((Vector3Float)roll);
            rotateZoomEffect.Properties.Offset.SetValue((Vector2Float)offset);
            rotateZoomEffect.Properties.Zoom.SetValue((float)zoom);
            rotateZoomEffect.Properties.Quality.SetValue(quality);
            rotateZoomEffect.Properties.SamplingMode.SetValue(samplingMode);
            rotateZoomEffect.Properties.EdgeMode.SetValue(edgeMode);

            // The base call runs only after every effect property has been set.
            base.OnUpdateOutput(deviceContext);
        }
    }
}
