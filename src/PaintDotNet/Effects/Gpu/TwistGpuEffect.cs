/*
 * Wraps a single PdnTwistEffect node, which is made once per device and afterwards only retuned.
 * OnCreateOutput makes the node and connects the source image to it. Every token change then takes
 * the update path, where OnUpdateOutput turns the dialog's relative values into pixel units taken
 * from the selection's bounds and writes them to the node. The configuration UI shows the selected
 * part of the source under the offset control, so the centre can be picked on the picture. The
 * node is freed when device resources are invalidated.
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
    /// Twist over PdnTwistEffect: turns the selection around its centre (moved by Offset), by
    /// Amount degrees at the centre and not at all at the rim of a circle whose radius is Size
    /// times half the selection's longer side.
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class TwistGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Amount,
            Size,
            Offset,
            Quality,
        }

        /// <summary>
        /// Created in OnCreateOutput and freed on device invalidation. OnUpdateOutput relies on it
        /// already existing.
        /// </summary>
        private PdnTwistEffect? twistEffect;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> properties =
            [
                new DoubleProperty(PropertyNames.Amount, 90, -3600, 3600),
                new DoubleProperty(PropertyNames.Size, 1.0, 0.01, 2.0),
                new DoubleVectorProperty(PropertyNames.Offset, new Vector2Double(0.0, 0.0), new Vector2Double(-2.0, -2.0), new Vector2Double(2.0, 2.0)),
            ];

            // The default and range of Quality come from the application's GPU quality setting,
            // not from fixed numbers.
            IScalarAppSetting<int> defaultQualityGpu = this.DefaultQualityLevelGpu;
            properties.Add(new Int32Property(PropertyNames.Quality, defaultQualityGpu.Value, defaultQualityGpu.MinValue, defaultQualityGpu.MaxValue));

            return new PropertyCollection(properties);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            // The offset runs from -2 to 2 in units of the selection's half-extent. A small slider
            // step of 0.05 therefore moves the centre by 5% of half the width or half the height.
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementY, 0.01);
            // The underlay is the source clipped to the selection's bounds and tagged with the
            // document's colour profile. It covers the same area that the offset is measured in.
            RectInt32 renderBounds = Environment.Selection.RenderBounds;
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.StaticImageUnderlay,
                IccBitmapSource.Create(Environment.GetSourceBitmap().CreateClipper(renderBounds), Environment.Document.ColorProfile));

            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PolarInversion.ConfigUI.Quality.DisplayName"));

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.twistEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // Only the input is set here; amount, radius, centre and quality are written in
            // OnUpdateOutput.
            this.twistEffect = new PdnTwistEffect(deviceContext);
            this.twistEffect.Properties.Input.Set(this.Environment.SourceImage);
            return this.twistEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // The node is kept across changes; only its property values are rewritten.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double amount = this.Token.GetProperty<DoubleProperty>(PropertyNames.Amount).Value;
            double size = this.Token.GetProperty<DoubleProperty>(PropertyNames.Size).Value;
            Vector2Double offsetPct = this.Token.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;
            int quality = this.Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;

            // As Tile Reflection: the offset is a fraction of the selection's half-extent.
            RectDouble selectionBounds = Environment.Selection.RenderBounds;
            // Example: a selection at (0, 0) sized 200 × 100 has centre (100, 50) and step (100,
            // 50). An offset of (0.5, -1) then moves the centre to (150, 0).
            Vector2Double offsetStep = new Vector2Double(selectionBounds.Width / 2.0, selectionBounds.Height / 2.0);
            Vector2Float center = (Vector2Float)(selectionBounds.Center + (offsetPct * offsetStep));
            // The radius scales with the longer side: on that selection, Size 1 gives 100 pixels
            // and Size 2 gives 200.
            double radius = size * Math.Max(selectionBounds.Width, selectionBounds.Height) / 2.0;

            this.twistEffect!.Properties.Amount.SetValue((float)amount);
            // Held at one pixel or more, since a small Size on a small selection can fall below
            // that; Size 0.01 with a 50-pixel longer side gives 0.25.
            this.twistEffect.Properties.Radius.SetValue((float)Math.Max(radius, 1.0));
            this.twistEffect.Properties.Center.SetValue(center);
            this.twistEffect.Properties.Quality.SetValue(quality);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
