/*
 * Renders procedural clouds on the GPU and blends them over the source image.
 * OnCreatePropertyCollection defines the settings, and OnCreateConfigUI lays them out on two tabs.
 * OnCreateOutput builds a two-node graph: a PdnCloudsEffect that draws the clouds, feeding a
 * MixEffect whose other input is the source image. OnUpdateOutput then copies the current token
 * values into both nodes, so it relies on OnCreateOutput having run first. Both nodes are held in
 * fields that OnInvalidateDeviceResources releases, and OnCreateOutput creates them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.AppModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class CloudsGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // The mix modes are boxed to object because StaticListChoiceProperty takes an object
            // array. The default index is found by searching for MixMode.Normal, so the dropdown
            // starts on Normal when that mode is in the list.
            object[] mixModes = MixModeUtil.GetUserMixModes().Cast<object>().ToArray();
            int defaultMixModeIndex = Array.IndexOf(mixModes, MixMode.Normal);

            // Scale runs from 2 to 1000 (default 250), Power from 0 to 1 (default 0.5) and Seed
            // from 0 to 255. The two colors start as the primary and secondary palette colors, in
            // straight alpha.
            List<Property> props =
            [
                new Int32Property(PropertyNames.Scale, 250, 2, 1000),

                new DoubleProperty(PropertyNames.Power, 0.5d, 0.0d, 1.0d),

                new StaticListChoiceProperty(
                    PropertyNames.MixMode,
                    mixModes,
                    defaultMixModeIndex),

                new Int32Property(PropertyNames.Seed, 0, 0, 255),

                new ManagedColorProperty(PropertyNames.Color1, Environment.PrimaryColor, ManagedColorPropertyAlphaMode.Straight),

                new ManagedColorProperty(PropertyNames.Color2, Environment.SecondaryColor, ManagedColorPropertyAlphaMode.Straight),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            // The first tab holds the pattern settings and the second holds the two colors.
            TabContainerControlInfo configUI = new();

            TabPageControlInfo tab1 = new();
            tab1.Text = PdnResources.GetString("CloudsEffect.Name");
            tab1.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.Scale]));
            tab1.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.Power]));
            tab1.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.MixMode]));
            tab1.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.Seed]));
            configUI.AddTab(tab1);

            TabPageControlInfo tab2 = new();
            tab2.Text = PdnResources.GetString("CloudsEffect.ConfigDialog.ColorTabLabel");
            tab2.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.Color1]));
            tab2.AddChildControl(PropertyControlInfo.CreateFor(props[PropertyNames.Color2]));
            configUI.AddTab(tab2);

            // These tweaks go through SetPropertyControlValue, which finds the control by property
            // name, so they work only after the tabs above have added every control.
            configUI.SetPropertyControlValue(PropertyNames.Scale, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("CloudsEffect.ConfigDialog.ScaleLabel"));
            configUI.SetPropertyControlValue(PropertyNames.Scale, ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.Scale, ControlInfoPropertyNames.SliderShowTickMarks, true);

            configUI.SetPropertyControlValue(PropertyNames.Power, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("CloudsEffect.ConfigDialog.RoughnessLabel"));
            configUI.SetPropertyControlValue(PropertyNames.Power, ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.Power, ControlInfoPropertyNames.SliderSmallChange, 0.25d);
            configUI.SetPropertyControlValue(PropertyNames.Power, ControlInfoPropertyNames.SliderLargeChange, 0.05d);
            configUI.SetPropertyControlValue(PropertyNames.Power, ControlInfoPropertyNames.UpDownIncrement, 0.01d);

            // Seed appears only as a button with the reseed caption. Its display name and
            // description are emptied so that no label or slider is shown for it.
            configUI.SetPropertyControlType(PropertyNames.Seed, PropertyControlType.IncrementButton);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.ButtonText, PdnResources.GetString("CloudsEffect.ConfigDialog.ReseedButton.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.Description, string.Empty);

            // The mix mode control is edited through its ControlProperties because its values also
            // get localized display names below. The header text goes in Description, and
            // DisplayName is cleared.
            PropertyControlInfo mixModeControl = configUI.FindControlForPropertyName(PropertyNames.MixMode)
                .NotNull("configUI.FindControlForPropertyName(PropertyNames.MixMode)");
            mixModeControl.ControlProperties[ControlInfoPropertyNames.DisplayName].NotNull("mixModeControl.ControlProperties[ControlInfoPropertyNames.DisplayName]").Value = string.Empty;
            mixModeControl.ControlProperties[ControlInfoPropertyNames.Description].NotNull("mixModeControl.ControlProperties[ControlInfoPropertyNames.Description]").Value = PdnResources.GetString("CloudsEffect.ConfigDialog.BlendModeHeader.Text");
            mixModeControl.ControlProperties[ControlInfoPropertyNames.Multiline].NotNull("mixModeControl.ControlProperties[ControlInfoPropertyNames.Multiline]").Value = false;

            // Each MixMode value is mapped to its localized name, so the dropdown shows readable
            // text rather than enum identifiers.
            ILocalizedEnumValues mixModeLocalizedValues = Services.GetRequiredService<IEnumLocalizerFactory>().Create(typeof(MixMode)).GetLocalizedEnumValues();
            foreach (ILocalizedEnumValue pair in mixModeLocalizedValues)
            {
                mixModeControl.SetValueDisplayName(pair.EnumValue, pair.LocalizedName);
            }

            configUI.SetPropertyControlValue(PropertyNames.Color1, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("CloudsEffect.ConfigDialog.Color1Label"));
            configUI.SetPropertyControlValue(PropertyNames.Color2, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("CloudsEffect.ConfigDialog.Color2Label"));

            return configUI;
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Input and output use straight alpha, which matches the straight alpha modes set on
            // both effect nodes in OnCreateOutput.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        /// <summary>
        /// These values act as the property keys in the collection, the UI and the token.
        /// </summary>
        private enum PropertyNames
        {
            Scale,
            Power,
            Seed,
            MixMode,
            Color1,
            Color2,
        }

        /// <summary>
        /// These are device-bound nodes of the output graph. They are null until OnCreateOutput
        /// runs and are released whenever device resources are invalidated.
        /// </summary>
        private PdnCloudsEffect? cloudsEffect;
        private MixEffect? mixEffect;

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref cloudsEffect);
            DisposableUtil.Free(ref mixEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // The clouds node takes no image input. It generates its pattern from the properties
            // set in OnUpdateOutput.
            cloudsEffect = new PdnCloudsEffect(deviceContext);
            cloudsEffect.Properties.AlphaMode.SetValue(PdnCloudsAlphaMode.Straight);

            mixEffect = new MixEffect(deviceContext);
            mixEffect.Properties.AlphaMode.SetValue(MixAlphaMode.Straight);
            // The source image is the destination (bottom layer) and the clouds are the source
            // (top layer), so the mix mode decides how the clouds combine with the existing
            // pixels.
            mixEffect.Properties.Destination.Set(Environment.SourceImage, true);
            mixEffect.Properties.Source.Set(cloudsEffect, true);

            return mixEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Every token change asks for the output to be recreated, whatever actually changed.
            return InspectTokenAction.RecreateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            int scale = Token.GetProperty<Int32Property>(PropertyNames.Scale).Value;
            double power = Token.GetProperty<DoubleProperty>(PropertyNames.Power).Value;
            ManagedColor color1 = Token.GetProperty<ManagedColorProperty>(PropertyNames.Color1).Value;
            ManagedColor color2 = Token.GetProperty<ManagedColorProperty>(PropertyNames.Color2).Value;
            int seed = Token.GetProperty<Int32Property>(PropertyNames.Seed).Value;
            // The choice property stores one of the boxed MixMode values from the array built in
            // OnCreatePropertyCollection, so it unboxes directly back to MixMode.
            MixMode mixMode = (MixMode)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.MixMode).Value!;

            // Each color is resolved against the device context into float RGBA before it is
            // handed to the GPU node.
            ColorRgba128Float color1RGBA = color1.Get(deviceContext);
            ColorRgba128Float color2RGBA = color2.Get(deviceContext);

            // The pattern is sized to the whole document, so the clouds cover the full canvas and
            // not just the selection bounds.
            cloudsEffect!.Properties.Size.SetValue(Environment.Document.Size);
            cloudsEffect!.Properties.Color1.SetValue(color1RGBA);
            cloudsEffect!.Properties.Color2.SetValue(color2RGBA);
            cloudsEffect!.Properties.Scale.SetValue(scale);
            // Power is narrowed from double to float, and its range of 0 to 1 survives that
            // conversion with ample precision.
            cloudsEffect!.Properties.Power.SetValue((float)power);
            cloudsEffect!.Properties.Seed.SetValue(seed);
            // The user-facing MixMode is translated into the mode value that the mix node expects.
            mixEffect!.Properties.Mode.SetValue(MixModeUtil.ToDirect2D(mixMode));

            base.OnUpdateOutput(deviceContext);
        }
    }
}
