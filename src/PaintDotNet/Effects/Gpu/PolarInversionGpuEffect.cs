/*
 * Runs the polar inversion kernel as a user effect whose circle comes from the current selection.
 * The settings are Amount, an Offset measured in half-extents of the selection, an edge mode
 * chosen from four sample-map modes, and a Quality level whose default and range come from an app
 * setting. The config UI puts the selection's source pixels behind the Offset picker and gives the
 * edge-mode choices their display names. On every token change, OnUpdateOutput works out the
 * centre and radius from the selection bounds and passes them on with the other settings to the
 * kernel built in OnCreateOutput.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Polar Inversion over PdnPolarInversionEffect: mirrors the image through a circle around the
    /// selection's centre (moved by Offset) whose radius is half the selection's longer side.
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class PolarInversionGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Amount,
            Offset,
            EdgeMode,
            Quality,
        }

        /// <summary>
        /// Null until OnCreateOutput; it is freed when device resources are invalidated.
        /// </summary>
        private PdnPolarInversionEffect? polarInversionEffect;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> properties =
            [
                new DoubleProperty(PropertyNames.Amount, 1, -4, 4),
                new DoubleVectorProperty(PropertyNames.Offset, new Vector2Double(0.0, 0.0), new Vector2Double(-2.0, -2.0), new Vector2Double(2.0, 2.0)),
                new StaticListChoiceProperty(
                    PropertyNames.EdgeMode,
                    [SampleMapEdgeMode.Clamp, SampleMapEdgeMode.Wrap, SampleMapEdgeMode.Reflect, SampleMapEdgeMode.Transparent],
                    2),
            ];

            // Quality's default, minimum and maximum all come from this GPU quality app setting,
            // not from fixed numbers.
            IScalarAppSetting<int> defaultQualityGpu = this.DefaultQualityLevelGpu;
            // This is appended after the literal list, so Quality comes after EdgeMode in the
            // collection.
            properties.Add(new Int32Property(PropertyNames.Quality, defaultQualityGpu.Value, defaultQualityGpu.MinValue, defaultQualityGpu.MaxValue));

            return new PropertyCollection(properties);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            // Offset runs from -2 to 2 on each axis, so these steps of 0.01, 0.05 and 0.25 are
            // fractions of the selection's half-extent.
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementY, 0.01);
            RectInt32 renderBounds = Environment.Selection.RenderBounds;
            // The picker shows the source bitmap clipped to the selection bounds and tagged with
            // the document's colour profile.
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.StaticImageUnderlay,
                IccBitmapSource.Create(Environment.GetSourceBitmap().CreateClipper(renderBounds), Environment.Document.ColorProfile));

            // The label is moved into Description and the display name is left empty.
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.Description, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.Multiline, false);
            // NotNull is applied to the lookup result here; the EdgeMode property was added in
            // OnCreatePropertyCollection.
            PropertyControlInfo edgeModeControl = configUI.FindControlForPropertyName(PropertyNames.EdgeMode).NotNull();
            edgeModeControl.SetValueDisplayName(SampleMapEdgeMode.Clamp, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Clamp.DisplayName"));
            edgeModeControl.SetValueDisplayName(SampleMapEdgeMode.Wrap, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Wrap.DisplayName"));
            edgeModeControl.SetValueDisplayName(SampleMapEdgeMode.Reflect, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Reflect.DisplayName"));
            edgeModeControl.SetValueDisplayName(SampleMapEdgeMode.Transparent, PdnResources.GetString("PolarInversion.ConfigUI.EdgeBehavior.Transparent.DisplayName"));

            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PolarInversion.ConfigUI.Quality.DisplayName"));

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.polarInversionEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.polarInversionEffect = new PdnPolarInversionEffect(deviceContext);
            this.polarInversionEffect.Properties.Input.Set(this.Environment.SourceImage);
            return this.polarInversionEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double amount = this.Token.GetProperty<DoubleProperty>(PropertyNames.Amount).Value;
            Vector2Double offsetPct = this.Token.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;
            // The list holds SampleMapEdgeMode values, which match PdnDistortionEdgeMode's.
            PdnDistortionEdgeMode edgeMode = (PdnDistortionEdgeMode)this.Token.GetProperty<StaticListChoiceProperty>(PropertyNames.EdgeMode).Value;
            int quality = this.Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            // As Tile Reflection: the offset is a fraction of the selection's half-extent.
            RectDouble selectionBounds = Environment.Selection.RenderBounds;
            Vector2Double offsetStep = new Vector2Double(selectionBounds.Width / 2.0, selectionBounds.Height / 2.0);
            // Example: bounds 200×100 at (0, 0) give a step of (100, 50). An offset of (0.5, -1)
            // puts the centre at (100, 50) + (50, -50) = (150, 0).
            Vector2Float center = (Vector2Float)(selectionBounds.Center + (offsetPct * offsetStep));
            // The radius is half the longer side: 100 for a 200×100 selection.
            double radius = Math.Max(selectionBounds.Width, selectionBounds.Height) / 2.0;

            this.polarInversionEffect!.Properties.Amount.SetValue((float)amount);
            // The floor of 1 keeps the radius positive even when the selection has zero width and
            // height.
            this.polarInversionEffect.Properties.Radius.SetValue((float)Math.Max(radius, 1.0));
            this.polarInversionEffect.Properties.Center.SetValue(center);
            this.polarInversionEffect.Properties.Quality.SetValue(quality);
            this.polarInversionEffect.Properties.EdgeMode.SetValue(edgeMode);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
