/*
 * Presents the PdnSpherizeEffect Direct2D effect as a GPU image effect whose amount, radius,
 * center, edge mode and quality the user sets. The settings are relative: the center is given in
 * units of half the selection size around the selection's middle, and the radius as a percentage
 * of half its shorter side. OnUpdateOutput turns both into document pixel values on each change.
 * The config UI labels every control, draws the selected part of the source image under the center
 * picker and names each edge mode. The device effect is created in OnCreateOutput and disposed in
 * OnInvalidateDeviceResources.
 */
using System;
using System.Collections.Generic;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel.SnapPoints;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Effects.Settings;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.SystemLayer;
using D2DUtil = PaintDotNet.Direct2D1.D2DUtil;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class SpherizeGpuEffect : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Amount,
            Radius,
            Center,
            EdgeMode,
            Quality
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Amount ranges from −100 to 100 with a default of 50, and radius from 1 to 100
            // percent with a default of 100. The center vector's components run from −2 to 2, so
            // the center can be placed up to half a selection width or height beyond either edge.
            List<Property> props = new();
            props.Add(new DoubleProperty(PropertyNames.Amount, 50, -100, 100));
            props.Add(new DoubleProperty(PropertyNames.Radius, 100, 1, 100));
            props.Add(new DoubleVectorProperty(PropertyNames.Center, Vector2Double.Zero, new Vector2Double(-2.0, -2.0), new Vector2Double(2.0, 2.0)));
            // Edge mode is a fixed list of four PdnDistortionEdgeMode values, and index 0 makes
            // Clamp the default.
            props.Add(
                new StaticListChoiceProperty(
                    PropertyNames.EdgeMode,
                    new object[]
                    {
                        PdnDistortionEdgeMode.Clamp,
                        PdnDistortionEdgeMode.Wrap,
                        PdnDistortionEdgeMode.Mirror,
                        PdnDistortionEdgeMode.Transparent
                    },
                    0));

            // Quality takes its default, minimum and maximum from the application's GPU quality
            // setting rather than from fixed numbers.
            IScalarAppSetting<int> qualityAppSetting = DefaultQualityLevelGpu;
            props.Add(
                new Int32Property(
                    PropertyNames.Quality,
                    qualityAppSetting.Value,
                    qualityAppSetting.MinValue,
                    qualityAppSetting.MaxValue));

            return new PropertyCollection(props);
        }

        protected override IndirectUI.ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            IndirectUI.ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Amount, IndirectUI.ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SpherizeEffect.Amount.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Amount, IndirectUI.ControlInfoPropertyNames.ShowUpDownControl, false);
            // Amount and radius both move by 1 per small slider step and by 10 per large step.
            configUI.SetPropertyControlValue(PropertyNames.Amount, IndirectUI.ControlInfoPropertyNames.SliderSmallChange, 1.0);
            configUI.SetPropertyControlValue(PropertyNames.Amount, IndirectUI.ControlInfoPropertyNames.SliderLargeChange, 10.0);
            configUI.SetPropertyControlValue(PropertyNames.Amount, IndirectUI.ControlInfoPropertyNames.UpDownIncrement, 1.0);

            configUI.SetPropertyControlValue(PropertyNames.Radius, IndirectUI.ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SpherizeEffect.Radius.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Radius, IndirectUI.ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.Radius, IndirectUI.ControlInfoPropertyNames.SliderSmallChange, 1.0);
            configUI.SetPropertyControlValue(PropertyNames.Radius, IndirectUI.ControlInfoPropertyNames.SliderLargeChange, 10.0);
            configUI.SetPropertyControlValue(PropertyNames.Radius, IndirectUI.ControlInfoPropertyNames.UpDownIncrement, 1.0);

            configUI.SetPropertyControlValue(PropertyNames.Center, IndirectUI.ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SpherizeEffect.Center.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Center, IndirectUI.ControlInfoPropertyNames.ShowUpDownControl, false);
            // On each axis, the center moves by 0.05 per small step, 0.25 per large step and 0.01
            // per up-down increment, in the same ±2 units as the property.
            configUI.SetPropertyControlValue(PropertyNames.Center, IndirectUI.ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Center, IndirectUI.ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Center, IndirectUI.ControlInfoPropertyNames.UpDownIncrementX, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Center, IndirectUI.ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Center, IndirectUI.ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Center, IndirectUI.ControlInfoPropertyNames.UpDownIncrementY, 0.01);

            // The underlay is the source bitmap clipped to the selection bounds and tagged with
            // the document's color profile. The center picker therefore shows the same area that
            // OnUpdateOutput measures the center coordinates against.
            RectInt32 selectionBounds = Environment.Selection.RenderBounds;
            configUI.SetPropertyControlValue(PropertyNames.Center, IndirectUI.ControlInfoPropertyNames.StaticImageUnderlay, IccBitmapSource.Create(Environment.GetSourceBitmap().CreateClipper(selectionBounds), Environment.Document.ColorProfile));

            // The edge mode list has an empty display name; its label is carried in the
            // description instead, and the header line is hidden.
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, IndirectUI.ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, IndirectUI.ControlInfoPropertyNames.Description, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, IndirectUI.ControlInfoPropertyNames.ShowHeaderLine, false);
            IndirectUI.PropertyControlInfo edgeModePci = configUI.FindControlForPropertyName(PropertyNames.EdgeMode);
            // Each of the four edge modes gets a localized name, and Mirror is shown with the
            // Reflect string.
            edgeModePci.SetValueDisplayName(PdnDistortionEdgeMode.Clamp, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Clamp.DisplayName"));
            edgeModePci.SetValueDisplayName(PdnDistortionEdgeMode.Wrap, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Wrap.DisplayName"));
            edgeModePci.SetValueDisplayName(PdnDistortionEdgeMode.Mirror, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Reflect.DisplayName"));
            edgeModePci.SetValueDisplayName(PdnDistortionEdgeMode.Transparent, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Transparent.DisplayName"));

            configUI.SetPropertyControlValue(PropertyNames.Quality, IndirectUI.ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SpherizeEffect.Quality.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Quality, IndirectUI.ControlInfoPropertyNames.ShowUpDownControl, false);

            return configUI;
        }

        /// <summary>
        /// Built in OnCreateOutput and released on device invalidation. OnUpdateOutput assumes it
        /// is non-null.
        /// </summary>
        private PdnSpherizeEffect? spherizeEffect = null;
        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.spherizeEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.spherizeEffect = new PdnSpherizeEffect(deviceContext);
            // Only the input is set at creation. Every tunable value, including edge mode, is
            // applied in OnUpdateOutput.
            this.spherizeEffect.Properties.Input.Set(Environment.SourceImage);
            return this.spherizeEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken? oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Any token change returns UpdateOutput, so the new values flow to the existing effect
            // through OnUpdateOutput.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double amount = Token.GetProperty<DoubleProperty>(PropertyNames.Amount).Value;
            double radius = Token.GetProperty<DoubleProperty>(PropertyNames.Radius).Value;
            Vector2Double center = Token.GetProperty<DoubleVectorProperty>(PropertyNames.Center).Value;
            // The choice property stores the selected list object, which is cast back to the enum.
            PdnDistortionEdgeMode edgeMode = (PdnDistortionEdgeMode)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.EdgeMode).Value;
            int quality = Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            RectFloat selectionBounds = (RectFloat)Environment.Selection.RenderBounds;
            // The radius is scaled against the shorter side of the selection, so a 100 percent
            // radius fits inside it.
            double minWidthHeight = Math.Min(selectionBounds.Width, selectionBounds.Height);

            Vector2Float halfSize = (Vector2Float)selectionBounds.Size / 2;
            // Take a 200×100 selection at the origin: its center is (100, 50) and its half size is
            // (100, 50). A center value of (0.5, −1) then gives (150, 0), which lies on the top
            // edge.
            Point2Float documentCenter = selectionBounds.Center + (halfSize * (Vector2Float)center);
            // For that same selection the shorter side is 100, so a radius of 100 gives 50 pixels
            // and a radius of 50 gives 25.
            double realRadius = ((minWidthHeight / 2) * (radius / 100.0));

            this.spherizeEffect!.Properties.Amount.SetValue((float)amount);
            this.spherizeEffect.Properties.Center.SetValue(documentCenter);
            this.spherizeEffect.Properties.Radius.SetValue((float)realRadius);
            this.spherizeEffect.Properties.EdgeMode.SetValue(edgeMode);
            this.spherizeEffect.Properties.Quality.SetValue(quality);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
