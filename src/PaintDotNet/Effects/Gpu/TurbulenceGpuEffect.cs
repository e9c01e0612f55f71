/*
 * Renders procedural noise on the GPU, tiles it and blends it onto the source image.
 * OnCreateOutput wires three device effects into a chain: a stitchable TurbulenceEffect feeds a
 * TileEffect. The tiled output becomes the source of a MixEffect that has the document image as
 * destination, and the mix effect is returned as the output. OnUpdateOutput copies the token's
 * settings into all three after each change. OnInvalidateDeviceResources releases them so
 * OnCreateOutput can rebuild the chain. The straight-alpha declarations in OnInitializeRenderInfo
 * match the mix effect's alpha mode.
 */
using ComputeSharp.D2D1;
using CommunityToolkit.HighPerformance;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class TurbulenceGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Names shared by the property collection, the config UI and the token reads in
        /// OnUpdateOutput.
        /// </summary>
        private enum PropertyNames
        {
            Octaves,
            Period,
            Size,
            Noise,
            Seed,
            MixMode,
        }

        /// <summary>
        /// The three links of the effect chain. All are created together in OnCreateOutput and
        /// dereferenced with ! in OnUpdateOutput, which assumes that method has already run.
        /// </summary>
        private TurbulenceEffect? turbulenceEffect;
        private TileEffect? tileEffect;
        private MixEffect? mixEffect;

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            // The mix effect is set to straight alpha, so input and output are declared straight.
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Period is the noise feature size in pixels and is turned into a frequency in
            // OnUpdateOutput. Size is the edge length of the square noise tile, up to 4096. The
            // seed is limited to 0 through 255.
            List<Property> properties =
            [
                new Int32Property(PropertyNames.Octaves, 4, 1, 15),
                new DoubleProperty(PropertyNames.Period, 100.0, 0.1, 1024.0),
                new Int32Property(PropertyNames.Size, 4096, 1, 4096),
                StaticListChoiceProperty.CreateForEnum(PropertyNames.Noise, TurbulenceNoise.Turbulence),
                new Int32Property(PropertyNames.Seed, 1, 0, byte.MaxValue),
            ];

            // The mix mode list holds only the modes offered to the user, boxed for the choice
            // property. Its default is the position of Normal within that list.
            object[] mixModes = MixModeUtil.GetUserMixModes().Cast<object>().ToArray();
            int mixModeDefaultIndex = Array.IndexOf(mixModes, MixMode.Normal);
            properties.Add(new StaticListChoiceProperty(PropertyNames.MixMode, mixModes, mixModeDefaultIndex));

            return new PropertyCollection(properties);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);
            configUI.SetPropertyControlValue(PropertyNames.Octaves, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TurbulenceEffect.Octaves.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Octaves, ControlInfoPropertyNames.ShowHeaderLine, false);
            configUI.SetPropertyControlValue(PropertyNames.Period, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TurbulenceEffect.Period.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Period, ControlInfoPropertyNames.ShowHeaderLine, false);
            configUI.SetPropertyControlValue(PropertyNames.Period, ControlInfoPropertyNames.UseExponentialScale, true);
            configUI.SetPropertyControlValue(PropertyNames.Size, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TurbulenceEffect.Size.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Size, ControlInfoPropertyNames.ShowHeaderLine, false);
            // Noise is shown as a drop-down with a blank label. Its caption moves into the
            // description, and both noise kinds get localized names.
            configUI.SetPropertyControlType(PropertyNames.Noise, PropertyControlType.DropDown);
            PropertyControlInfo noiseControl = configUI.FindControlForPropertyName(PropertyNames.Noise).NotNull();
            noiseControl.ControlProperties[ControlInfoPropertyNames.DisplayName].NotNull().Value = string.Empty;
            noiseControl.ControlProperties[ControlInfoPropertyNames.Description].NotNull().Value = PdnResources.GetString("TurbulenceEffect.Noise.Text");
            noiseControl.ControlProperties[ControlInfoPropertyNames.Multiline].NotNull().Value = false;
            noiseControl.SetValueDisplayName(TurbulenceNoise.FractalSum, PdnResources.GetString("TurbulenceEffect.Noise.FractalSum.Text"));
            noiseControl.SetValueDisplayName(TurbulenceNoise.Turbulence, PdnResources.GetString("TurbulenceEffect.Noise.Turbulence.Text"));
            // The seed is shown as a button with a blank label instead of a numeric field.
            configUI.SetPropertyControlType(PropertyNames.Seed, PropertyControlType.IncrementButton);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.ButtonText, PdnResources.GetString("TurbulenceEffect.Seed.Button.Text"));
            PropertyControlInfo mixModeControl = configUI.FindControlForPropertyName(PropertyNames.MixMode).NotNull();
            configUI.SetPropertyControlValue(PropertyNames.MixMode, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.MixMode, ControlInfoPropertyNames.Description, PdnResources.GetString("TurbulenceEffect.BlendMode.Text"));
            configUI.SetPropertyControlValue(PropertyNames.MixMode, ControlInfoPropertyNames.Multiline, false);

            // Display names come from the enum localizer for every MixMode value, so each entry in
            // the user list gets its localized name.
            IEnumLocalizerFactory enumLocalizer = Services.GetRequiredService<IEnumLocalizerFactory>();
            foreach (ILocalizedEnumValue localizedEnum in enumLocalizer.Create(typeof(MixMode)).GetLocalizedEnumValues())
            {
                mixModeControl.SetValueDisplayName(localizedEnum.EnumValue, localizedEnum.LocalizedName);
            }

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // All three effects belong to the old device context and are released before the base
            // class invalidates its own resources.
            DisposableUtil.Free(ref this.turbulenceEffect);
            DisposableUtil.Free(ref this.tileEffect);
            DisposableUtil.Free(ref this.mixEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Any setting change is handled by pushing new values into the existing chain in
            // OnUpdateOutput, not by rebuilding it.
            return InspectTokenAction.UpdateOutput;
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.turbulenceEffect = new TurbulenceEffect(deviceContext);
            // Stitchable noise matches at opposite edges of its square, so the copies repeated by
            // the tile effect meet without seams.
            this.turbulenceEffect.Properties.Stitchable.SetValue(true);
            this.tileEffect = new TileEffect(deviceContext);
            this.tileEffect.Properties.Input.Set(this.turbulenceEffect, true);
            this.mixEffect = new MixEffect(deviceContext);
            // The document image is the destination and the tiled noise is the source, so the
            // chosen mix mode decides how the noise is laid over the picture.
            this.mixEffect.Properties.Destination.Set(this.Environment.SourceImage, true);
            this.mixEffect.Properties.Source.Set(this.tileEffect, true);
            this.mixEffect.Properties.AlphaMode.SetValue(MixAlphaMode.Straight);
            return this.mixEffect;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int octaves = this.Token.GetProperty<Int32Property>(PropertyNames.Octaves).Value;
            double period = this.Token.GetProperty<DoubleProperty>(PropertyNames.Period).Value;
            int tileSize = this.Token.GetProperty<Int32Property>(PropertyNames.Size).Value;
            TurbulenceNoise noise = (TurbulenceNoise)this.Token.GetProperty<StaticListChoiceProperty>(PropertyNames.Noise).Value;
            int seed = this.Token.GetProperty<Int32Property>(PropertyNames.Seed).Value;
            MixMode mixMode = (MixMode)this.Token.GetProperty<StaticListChoiceProperty>(PropertyNames.MixMode).Value;

            this.turbulenceEffect!.Properties.Octaves.SetValue(octaves);
            // The period in pixels becomes a frequency in cycles per pixel, the same on both axes.
            // The default 100 gives 0.01, and the minimum 0.1 gives 10.
            Vector2Double frequency = new Vector2Double(1.0 / period, 1.0 / period);
            this.turbulenceEffect.Properties.BaseFrequency.SetValue((Vector2Float)frequency);
            this.turbulenceEffect!.Properties.Size.SetValue(new SizeFloat(tileSize, tileSize));
            this.turbulenceEffect!.Properties.Noise.SetValue(noise);
            this.turbulenceEffect!.Properties.Seed.SetValue(seed);

            // The tile rectangle has the same size as the turbulence square and starts at the
            // origin. The tile effect therefore repeats exactly one noise square across the image;
            // with the default 4096, that is a 4096 by 4096 square.
            this.tileEffect!.Properties.Rect.SetValue(new RectFloat(0, 0, tileSize, tileSize));

            // The user-facing mix mode is converted to the Direct2D blend mode that the mix effect
            // takes.
            this.mixEffect!.Properties.Mode.SetValue(MixModeUtil.ToDirect2D(mixMode));

            base.OnUpdateOutput(deviceContext);
        }
    }
}
