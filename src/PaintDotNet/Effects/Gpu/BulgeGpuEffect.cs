/*
 * Applies a GPU bulge distortion to the selection through a PdnBulgeEffect device node. It
 * declares four user settings (strength, offset, edge mode, quality) and builds a dialog for them
 * with localized labels. OnCreateOutput creates the node, connects the source image and fixes its
 * diameter. OnUpdateOutput then copies the current settings into that same node on every token
 * change. The node lives in a field that is disposed when device resources are invalidated, so
 * OnUpdateOutput relies on OnCreateOutput having already run for the current device.
 */
using System;
using System.Collections.Generic;
using PaintDotNet;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PdnDistortionEdgeMode = PaintDotNet.Effects.Gpu.PdnDistortionEdgeMode;
using PdnBulgeEffect = PaintDotNet.Effects.Gpu.PdnBulgeEffect;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class BulgeGpuEffect : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Strength,
            Offset,
            BorderEdgeMode,
            Quality,
        }

        private PdnBulgeEffect? bulgeEffect;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Strength defaults to 0.45 within -3 to 1. Each offset axis runs from -1 to 1 and is
            // later scaled by half the selection size. The edge-mode default index 0 selects
            // Clamp. Quality takes its default and range from DefaultQualityLevelGpu.
            List<Property> props =
            [
                new DoubleProperty(PropertyNames.Strength, 0.45, -3, 1),
                new DoubleVectorProperty(PropertyNames.Offset, new Vector2Double(), new Vector2Double(-1.0, -1.0), new Vector2Double(1.0, 1.0)),
                new StaticListChoiceProperty(PropertyNames.BorderEdgeMode, new object[] { PdnDistortionEdgeMode.Clamp, PdnDistortionEdgeMode.Wrap, PdnDistortionEdgeMode.Mirror, PdnDistortionEdgeMode.Transparent }, 0),
                new Int32Property(PropertyNames.Quality, DefaultQualityLevelGpu.Value, DefaultQualityLevelGpu.MinValue, DefaultQualityLevelGpu.MaxValue),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BulgeEffect.BulgeAmount.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.ShowHeaderLine, false);

            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BulgeEffect.Offset.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.ShowHeaderLine, false);

            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementX, 0.01);

            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementY, 0.01);

            // The offset control's underlay is the source bitmap clipped to the selection bounds
            // and tagged with the document's color profile. The picker therefore shows the same
            // region the offset is measured against.
            var selectionBounds = Environment.Selection.RenderBounds;
            configUI.SetPropertyControlValue(
                PropertyNames.Offset,
                ControlInfoPropertyNames.StaticImageUnderlay,
                Imaging.IccBitmapSource.Create(Environment.GetSourceBitmap().CreateClipper(selectionBounds), Environment.Document.ColorProfile));

            // The edge-mode list gets an empty display name, and its label text is supplied
            // through Description instead.
            configUI.SetPropertyControlValue(PropertyNames.BorderEdgeMode, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.BorderEdgeMode, ControlInfoPropertyNames.Description, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.BorderEdgeMode, ControlInfoPropertyNames.ShowResetButton, false);

            // NotNull asserts that the default UI created a control for this property. The labels
            // reuse PolarInversion strings, and Mirror is shown under the Reflect text.
            var borderEdgeModeControl = configUI.FindControlForPropertyName(PropertyNames.BorderEdgeMode).NotNull();
            borderEdgeModeControl.SetValueDisplayName(PdnDistortionEdgeMode.Clamp, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Clamp.DisplayName"));
            borderEdgeModeControl.SetValueDisplayName(PdnDistortionEdgeMode.Wrap, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Wrap.DisplayName"));
            borderEdgeModeControl.SetValueDisplayName(PdnDistortionEdgeMode.Mirror, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Reflect.DisplayName"));
            borderEdgeModeControl.SetValueDisplayName(PdnDistortionEdgeMode.Transparent, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Transparent.DisplayName"));

            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PolarInversion.ConfigUI.Quality.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.ShowHeaderLine, false);

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Free disposes the node and clears the field, so the next OnCreateOutput builds a
            // fresh one for the new device.
            DisposableUtil.Free(ref bulgeEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override PaintDotNet.Direct2D1.IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            bulgeEffect = new PdnBulgeEffect(deviceContext);

            bulgeEffect.Properties.Input.Set(Environment.SourceImage);

            var selectionBounds = Environment.Selection.RenderBounds;
            // Diameter is the selection's shorter side, for example 300 for a 400×300 selection.
            // It is set only here, so it does not follow token changes.
            bulgeEffect.Properties.Diameter.SetValue(Math.Min(selectionBounds.Width, selectionBounds.Height));

            return bulgeEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken oldToken,
            PropertyBasedEffectConfigToken newToken)
        {
            // Every token change keeps the existing node and only pushes new property values
            // through OnUpdateOutput.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double strength = Token.GetProperty<DoubleProperty>(PropertyNames.Strength).Value;
            var offset = Token.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;
            PdnDistortionEdgeMode edgeMode = (PdnDistortionEdgeMode)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.BorderEdgeMode).Value;
            int quality = Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            var selectionRender = Environment.Selection.RenderBounds;
            // This is a per-axis half size, not half of the scalar Diameter, so the offset can
            // reach each edge of a non-square selection.
            var halfDiameter = new Vector2Float(selectionRender.Width / 2f, selectionRender.Height / 2f);

            // For example, a selection at (100, 50) sized 400×300 has its center at (300, 200). An
            // offset of (0.5, -1) then moves the center to (300 + 0.5·200, 200 − 1·150) = (400,
            // 50), which lies on the top edge.
            var center = ((RectFloat)selectionRender).Center + (Vector2Float)offset * halfDiameter;

            // The null-forgiving operator depends on OnCreateOutput having set the field before
            // any update.
            bulgeEffect!.Properties.Strength.SetValue((float)strength);
            bulgeEffect.Properties.Center.SetValue(center);
            bulgeEffect.Properties.EdgeMode.SetValue(edgeMode);
            bulgeEffect.Properties.Quality.SetValue(quality);

            // The base call comes after all node properties are set, so whatever it does sees the
            // new values.
            base.OnUpdateOutput(deviceContext);
        }
    }
}
