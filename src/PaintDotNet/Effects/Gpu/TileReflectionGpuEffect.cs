/*
 * Applies a tile-reflection distortion on the GPU by wrapping a single PdnTileReflectionEffect
 * around the source image. OnCreatePropertyCollection defines six settings and OnCreateConfigUI
 * labels them, drawing the offset picker over the selection's pixels. OnCreateOutput builds the
 * device effect and stores it in tileReflectionEffect. OnUpdateOutput then reconfigures that
 * effect from the token after each setting change. OnInvalidateDeviceResources releases it so it
 * can be built again for a new device context.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class TileReflectionGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Keys shared by the property collection, the config UI and the token reads in
        /// OnUpdateOutput, so each name must match across all three places.
        /// </summary>
        private enum PropertyNames
        {
            Angle,
            TileSize,
            Curvature,
            Offset,
            EdgeMode,
            Quality,
        }

        /// <summary>
        /// Device-bound effect that is also the returned output image; assigned only in
        /// OnCreateOutput, which OnUpdateOutput relies on through its null-forgiving dereference,
        /// and released in OnInvalidateDeviceResources.
        /// </summary>
        private PdnTileReflectionEffect? tileReflectionEffect;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Angle runs from -180 to 180 degrees and tile size from 1 to 1600. Offset is a
            // fraction of the selection's half-size on each axis, each in [-1, 1]. The edge mode
            // list defaults to index 2, which is Reflect.
            List<Property> properties =
            [
                new DoubleProperty(PropertyNames.Angle, 30, -180, 180),
                new DoubleProperty(PropertyNames.TileSize, 40, 1, 1600),
                new DoubleProperty(PropertyNames.Curvature, 8, -200, 200),
                new DoubleVectorProperty(PropertyNames.Offset, new Vector2Double(0.0, 0.0), new Vector2Double(-1.0, -1.0), new Vector2Double(1.0, 1.0)),
                new StaticListChoiceProperty(
                    PropertyNames.EdgeMode,
                    [SampleMapEdgeMode.Clamp, SampleMapEdgeMode.Wrap, SampleMapEdgeMode.Reflect, SampleMapEdgeMode.Transparent],
                    2),
            ];

            // Quality takes its default, minimum and maximum from the app's GPU quality setting
            // rather than fixed numbers, so the control follows that setting.
            IScalarAppSetting<int> defaultQualityGpu = this.DefaultQualityLevelGpu;
            properties.Add(new Int32Property(PropertyNames.Quality, defaultQualityGpu.Value, defaultQualityGpu.MinValue, defaultQualityGpu.MaxValue));

            return new PropertyCollection(properties);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);
            
            configUI.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TileEffect.Rotation.Text"));
            configUI.SetPropertyControlType(PropertyNames.Angle, PropertyControlType.AngleChooser);

            configUI.SetPropertyControlValue(PropertyNames.TileSize, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TileEffect.SquareSize.Text"));
            configUI.SetPropertyControlValue(PropertyNames.TileSize, ControlInfoPropertyNames.ShowHeaderLine, false);
            configUI.SetPropertyControlValue(PropertyNames.TileSize, ControlInfoPropertyNames.UseExponentialScale, true);

            configUI.SetPropertyControlValue(PropertyNames.Curvature, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TileEffect.Intensity.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Curvature, ControlInfoPropertyNames.ShowHeaderLine, false);

            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TileEffect.Offset.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.ShowHeaderLine, false);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeX, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeX, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeY, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeY, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementY, 0.01);
            // The offset control shows the source pixels clipped to the selection bounds, tagged
            // with the document's color profile. A point picked in the control therefore lines up
            // with the same area that OnUpdateOutput maps the offset onto.
            RectInt32 renderBounds = Environment.Selection.RenderBounds;
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.StaticImageUnderlay,
                IccBitmapSource.Create(Environment.GetSourceBitmap().CreateClipper(renderBounds), Environment.Document.ColorProfile));

            // The edge mode list gets no label of its own. Its caption is given as a description
            // instead, and the value names reuse the polar inversion strings.
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.Description, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.Multiline, false);
            PropertyControlInfo edgeModeControl = configUI.FindControlForPropertyName(PropertyNames.EdgeMode).NotNull();
            edgeModeControl.SetValueDisplayName(SampleMapEdgeMode.Clamp, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Clamp.DisplayName"));
            edgeModeControl.SetValueDisplayName(SampleMapEdgeMode.Wrap, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Wrap.DisplayName"));
            edgeModeControl.SetValueDisplayName(SampleMapEdgeMode.Reflect, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Reflect.DisplayName"));
            edgeModeControl.SetValueDisplayName(SampleMapEdgeMode.Transparent, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Transparent.DisplayName"));

            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TileEffect.Quality.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.ShowHeaderLine, false);

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // The effect belongs to the old device context, so it is released before the base
            // class handles invalidation; OnCreateOutput makes a new one.
            DisposableUtil.Free(ref this.tileReflectionEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.tileReflectionEffect = new PdnTileReflectionEffect(deviceContext);
            this.tileReflectionEffect.Properties.Input.Set(this.Environment.SourceImage);
            return this.tileReflectionEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // A setting change is handled by pushing new values into the existing effect in
            // OnUpdateOutput, not by rebuilding the output.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double angle = this.Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;
            double tileSize = this.Token.GetProperty<DoubleProperty>(PropertyNames.TileSize).Value;
            double curvature = this.Token.GetProperty<DoubleProperty>(PropertyNames.Curvature).Value;
            Vector2Double offsetPct = this.Token.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;
            PdnDistortionEdgeMode edgeMode = (PdnDistortionEdgeMode)this.Token.GetProperty<StaticListChoiceProperty>(PropertyNames.EdgeMode).Value;
            int quality = this.Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            // The offset fraction is scaled by half the selection size and added to its center, so
            // -1 and 1 reach the selection's edges. For bounds at (0, 0) sized 200 by 100, the
            // center is (100, 50) and the step is (100, 50). An offset of (1, -0.5) then gives the
            // point (200, 25).
            RectDouble selectionBounds = Environment.Selection.RenderBounds;
            Vector2Double offsetStep = new Vector2Double(selectionBounds.Width / 2.0, selectionBounds.Height / 2.0);
            Vector2Float offset = (Vector2Float)(selectionBounds.Center + (offsetPct * offsetStep));

            // Values are narrowed to float because the effect's properties take single precision.
            tileReflectionEffect!.Properties.Angle.SetValue((float)angle);
            tileReflectionEffect.Properties.TileSize.SetValue((float)tileSize);
            tileReflectionEffect.Properties.Curvature.SetValue((float)curvature);
            tileReflectionEffect.Properties.Offset.SetValue(offset);
            tileReflectionEffect.Properties.Quality.SetValue(quality);
            tileReflectionEffect.Properties.EdgeMode.SetValue(edgeMode);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
