/*
 * Renders a linocut look on the GPU. The property collection defines a line mode, five numeric
 * tuning values, a seed, and ink and paper colors, and the config UI lays them out on two tabs.
 * OnCreateOutput builds a PdnLinocutEffect that reads the source image. OnUpdateOutput copies the
 * token's values onto that effect, converting each value to the type and range the effect takes.
 * The effect instance is the only shared state: it is created in OnCreateOutput, read with a
 * null-forgiving dereference in OnUpdateOutput, and freed when device resources are invalidated,
 * so the update step relies on creation having run first.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Fills in the property, UI, render-info and output hooks of
    /// InternalPropertyBasedGpuImageEffect; every per-render value comes from Token.
    /// </summary>
    internal sealed class LinocutGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        // Default Ink/Paper colors; the actual colors come in through
        // Token and are converted to RGB per render in the document's
        // working space.
        private static readonly ManagedColor defaultInkColor
            = ManagedColor.Create(SrgbColors.Black);
        /// <summary>
        /// The off-white paper default starts as a 24-bit RGB triple (245, 242, 233) cast to
        /// SrgbColorA before it is wrapped as a ManagedColor.
        /// </summary>
        private static readonly ManagedColor defaultPaperColor
            = ManagedColor.Create((SrgbColorA)new ColorRgb24(245, 242, 233));
        /// <summary>
        /// Each member keys one property when it is created, when its control is set up and when
        /// its value is read back from Token, so all three places must use the same member.
        /// </summary>
        private enum PropertyNames
        {
            LineMode,
            LineAngle,
            LineSpacing,
            Contrast,
            Gamma,
            Roughness,
            Seed,
            InkColor,
            PaperColor,
        }

        /// <summary>
        /// Ranges and defaults: angle 0 to 360 (default 45), spacing 2 to 64 (default 8), contrast
        /// and gamma 0.25 to 4 (default 1), roughness 0 to 100 as an integer percent (default 20),
        /// seed 0 to 255 (default 0).
        /// </summary>
        protected override PropertyCollection OnCreatePropertyCollection()
        {
            return new PropertyCollection(
                [
                    StaticListChoiceProperty.CreateForEnum<PdnLinocutLineMode>(
                        PropertyNames.LineMode,
                        PdnLinocutLineMode.Parallel),
                    new DoubleProperty(PropertyNames.LineAngle, 45, 0, 360),
                    new DoubleProperty(PropertyNames.LineSpacing, 8, 2, 64),
                    new DoubleProperty(PropertyNames.Contrast, 1, 0.25, 4),
                    new DoubleProperty(PropertyNames.Gamma, 1, 0.25, 4),
                    new Int32Property(PropertyNames.Roughness, 20, 0, 100),
                    new Int32Property(PropertyNames.Seed, 0, 0, 255),
                    new ManagedColorProperty(
                        PropertyNames.InkColor,
                        defaultInkColor,
                        ManagedColorPropertyAlphaMode.IgnoreForUI),
                    new ManagedColorProperty(
                        PropertyNames.PaperColor,
                        defaultPaperColor,
                        ManagedColorPropertyAlphaMode.IgnoreForUI),
                ]);
        }

        /// <summary>
        /// Puts the line and texture controls on the first tab and the two color pickers on the
        /// second, then sets per-property labels, control types and slider behavior by property
        /// name across the whole container.
        /// </summary>
        protected override ControlInfo OnCreateConfigUI(
            PropertyCollection props)
        {
            TabContainerControlInfo configUI = new();

            TabPageControlInfo effectTab = new()
            {
                Text = PdnResources.GetString("LinocutEffect.Name"),
            };
            effectTab.AddChildControl(
                PropertyControlInfo.CreateFor(props[PropertyNames.LineMode]));
            effectTab.AddChildControl(
                PropertyControlInfo.CreateFor(props[PropertyNames.LineAngle]));
            effectTab.AddChildControl(
                PropertyControlInfo.CreateFor(props[PropertyNames.LineSpacing]));
            effectTab.AddChildControl(
                PropertyControlInfo.CreateFor(props[PropertyNames.Contrast]));
            effectTab.AddChildControl(
                PropertyControlInfo.CreateFor(props[PropertyNames.Gamma]));
            effectTab.AddChildControl(
                PropertyControlInfo.CreateFor(props[PropertyNames.Roughness]));
            effectTab.AddChildControl(
                PropertyControlInfo.CreateFor(props[PropertyNames.Seed]));
            configUI.AddTab(effectTab);

            TabPageControlInfo colorTab = new()
            {
                Text = PdnResources.GetString(
                    "LinocutEffect.ConfigDialog.ColorTabLabel"),
            };
            colorTab.AddChildControl(
                PropertyControlInfo.CreateFor(props[PropertyNames.InkColor]));
            colorTab.AddChildControl(
                PropertyControlInfo.CreateFor(props[PropertyNames.PaperColor]));
            configUI.AddTab(colorTab);

            // The line mode drop-down has no display name and no header line, so the localized
            // description text serves as its label.
            configUI.SetPropertyControlValue(
                PropertyNames.LineMode,
                ControlInfoPropertyNames.DisplayName,
                string.Empty);
            configUI.SetPropertyControlValue(
                PropertyNames.LineMode,
                ControlInfoPropertyNames.Description,
                PdnResources.GetString("LinocutEffect.LineMode.Text"));
            configUI.SetPropertyControlValue(
                PropertyNames.LineMode,
                ControlInfoPropertyNames.ShowHeaderLine,
                false);
            // The null-forgiving operator holds because the LineMode control was added to the
            // first tab above. Each enum value then gets its localized name in the drop-down.
            PropertyControlInfo lineModePropertyControl =
                configUI.FindControlForPropertyName(PropertyNames.LineMode)!;
            lineModePropertyControl.ControlType.Value = PropertyControlType.DropDown;
            foreach (LocalizedEnumValue localizedEnumValue in EnumLocalizer.Create(
                typeof(PdnLinocutLineMode)).GetLocalizedEnumValues())
            {
                lineModePropertyControl.SetValueDisplayName(
                    localizedEnumValue.EnumValue,
                    localizedEnumValue.LocalizedName);
            }

            // The angle control uses an angle chooser, which matches the 0 to 360 range set on the
            // property.
            configUI.SetPropertyControlType(
                PropertyNames.LineAngle,
                PropertyControlType.AngleChooser);
            configUI.SetPropertyControlValue(
                PropertyNames.LineAngle,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("LinocutEffect.LineAngle.Text"));

            configUI.SetPropertyControlValue(
                PropertyNames.LineSpacing,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("LinocutEffect.LineSpacing.Text"));
            configUI.SetPropertyControlValue(
                PropertyNames.LineSpacing,
                ControlInfoPropertyNames.ShowDisplayName,
                false);
            // Spacing uses an exponential slider scale over 2 to 64 with one decimal place. The
            // slider steps by 1 or 4, and the up-down box steps by 0.5.
            configUI.SetPropertyControlValue(
                PropertyNames.LineSpacing,
                ControlInfoPropertyNames.UseExponentialScale,
                true);
            configUI.SetPropertyControlValue(
                PropertyNames.LineSpacing,
                ControlInfoPropertyNames.DecimalPlaces,
                1);
            configUI.SetPropertyControlValue(
                PropertyNames.LineSpacing,
                ControlInfoPropertyNames.SliderSmallChange,
                1d);
            configUI.SetPropertyControlValue(
                PropertyNames.LineSpacing,
                ControlInfoPropertyNames.SliderLargeChange,
                4d);
            configUI.SetPropertyControlValue(
                PropertyNames.LineSpacing,
                ControlInfoPropertyNames.UpDownIncrement,
                0.5d);

            // Contrast and gamma get identical settings: two decimals, a large step of 0.5, an
            // up-down step of 0.05 and an exponential scale over 0.25 to 4.
            configUI.SetPropertyControlValue(
                PropertyNames.Contrast,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("LinocutEffect.Contrast.Text"));
            configUI.SetPropertyControlValue(
                PropertyNames.Contrast,
                ControlInfoPropertyNames.ShowDisplayName,
                false);
            configUI.SetPropertyControlValue(
                PropertyNames.Contrast,
                ControlInfoPropertyNames.DecimalPlaces,
                2);
            configUI.SetPropertyControlValue(
                PropertyNames.Contrast,
                ControlInfoPropertyNames.SliderLargeChange,
                0.5d);
            configUI.SetPropertyControlValue(
                PropertyNames.Contrast,
                ControlInfoPropertyNames.UpDownIncrement,
                0.05d);
            configUI.SetPropertyControlValue(
                PropertyNames.Contrast,
                ControlInfoPropertyNames.UseExponentialScale,
                true);

            configUI.SetPropertyControlValue(
                PropertyNames.Gamma,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("LinocutEffect.Gamma.Text"));
            configUI.SetPropertyControlValue(
                PropertyNames.Gamma,
                ControlInfoPropertyNames.ShowDisplayName,
                false);
            configUI.SetPropertyControlValue(
                PropertyNames.Gamma,
                ControlInfoPropertyNames.DecimalPlaces,
                2);
            configUI.SetPropertyControlValue(
                PropertyNames.Gamma,
                ControlInfoPropertyNames.SliderLargeChange,
                0.5d);
            configUI.SetPropertyControlValue(
                PropertyNames.Gamma,
                ControlInfoPropertyNames.UpDownIncrement,
                0.05d);
            configUI.SetPropertyControlValue(
                PropertyNames.Gamma,
                ControlInfoPropertyNames.UseExponentialScale,
                true);

            configUI.SetPropertyControlValue(
                PropertyNames.Roughness,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("LinocutEffect.Roughness.Text"));
            configUI.SetPropertyControlValue(
                PropertyNames.Roughness,
                ControlInfoPropertyNames.ShowDisplayName,
                false);

            // The seed has no slider or label. It shows only as an increment button whose text
            // comes from the Randomize resource.
            configUI.SetPropertyControlType(
                PropertyNames.Seed,
                PropertyControlType.IncrementButton);
            configUI.SetPropertyControlValue(
                PropertyNames.Seed,
                ControlInfoPropertyNames.DisplayName,
                string.Empty);
            configUI.SetPropertyControlValue(
                PropertyNames.Seed,
                ControlInfoPropertyNames.ButtonText,
                PdnResources.GetString("LinocutEffect.Randomize"));

            configUI.SetPropertyControlValue(
                PropertyNames.InkColor,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("LinocutEffect.InkColor.Text"));
            configUI.SetPropertyControlValue(
                PropertyNames.PaperColor,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("LinocutEffect.PaperColor.Text"));

            return configUI;
        }

        /// <summary>
        /// Rendering happens in the working color space with opaque input and output alpha. These
        /// values are set before the base call.
        /// </summary>
        protected override void OnInitializeRenderInfo(
            IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;

            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Opaque;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Opaque;

            base.OnInitializeRenderInfo(renderInfo);
        }

        /// <summary>
        /// Releases the device-bound effect so that the next output is built on the current device.
        /// The base cleanup runs afterward.
        /// </summary>
        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref linocutEffect);
            base.OnInvalidateDeviceResources();
        }

        /// <summary>
        /// Null until OnCreateOutput runs, and freed again on device invalidation. OnUpdateOutput
        /// dereferences it without a null check.
        /// </summary>
        private PdnLinocutEffect? linocutEffect;

        protected override IDeviceImage OnCreateOutput(
            IDeviceContext deviceContext)
        {
            // The new effect takes the environment's source image as its input and is told that
            // alpha is straight.
            linocutEffect = new PdnLinocutEffect(deviceContext);
            linocutEffect.Properties.Input.Set(Environment.SourceImage, invalidate: true);
            linocutEffect.Properties.AlphaMode.SetValue(PdnLinocutAlphaMode.Straight);
            return linocutEffect;
        }

        /// <summary>
        /// Every token change asks for the output to be recreated, whichever property changed, so
        /// old and new tokens are never compared.
        /// </summary>
        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken oldToken,
            PropertyBasedEffectConfigToken newToken)
        {
            return InspectTokenAction.RecreateOutput;
        }

        /// <summary>
        /// Reads each token value, narrows the doubles to float, scales roughness to a fraction and
        /// resolves both colors in the document's color context, then pushes them all to the effect
        /// before the base update runs.
        /// </summary>
        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            PdnLinocutLineMode lineMode = (PdnLinocutLineMode)Token
                .GetProperty<StaticListChoiceProperty>(PropertyNames.LineMode)
                .Value;
            double lineAngle = Token
                .GetProperty<DoubleProperty>(PropertyNames.LineAngle)
                .Value;
            double lineSpacing = Token
                .GetProperty<DoubleProperty>(PropertyNames.LineSpacing)
                .Value;
            double contrast = Token
                .GetProperty<DoubleProperty>(PropertyNames.Contrast)
                .Value;
            double gamma = Token
                .GetProperty<DoubleProperty>(PropertyNames.Gamma)
                .Value;
            int roughness = Token
                .GetProperty<Int32Property>(PropertyNames.Roughness)
                .Value;

            int seedByte = Token
                .GetProperty<Int32Property>(PropertyNames.Seed)
                .Value;

            // RGB in the document's own color space.
            ColorRgb96Float inkColor =
                Token.GetProperty<ManagedColorProperty>(PropertyNames.InkColor)
                    .Value.Get(Environment.Document.ColorContext).Rgb;
            ColorRgb96Float paperColor =
                Token.GetProperty<ManagedColorProperty>(PropertyNames.PaperColor)
                    .Value.Get(Environment.Document.ColorContext).Rgb;

            // Depends on OnCreateOutput having set linocutEffect; calling this first would throw.
            linocutEffect!.Properties.LineMode.SetValue(lineMode);
            linocutEffect.Properties.LineAngle.SetValue((float)lineAngle);
            linocutEffect.Properties.LineSpacing.SetValue((float)lineSpacing);
            linocutEffect.Properties.Contrast.SetValue((float)contrast);
            linocutEffect.Properties.Gamma.SetValue((float)gamma);
            // The integer percent becomes a 0 to 1 fraction: the default 20 gives 0.2, and 100
            // gives 1.0.
            linocutEffect.Properties.Roughness.SetValue(roughness / 100f);
            linocutEffect.Properties.InkColor.SetValue(inkColor);
            linocutEffect.Properties.PaperColor.SetValue(paperColor);
            // The effect is given the same color context that the ink and paper colors were
            // resolved in, so its colors and its input share one space.
            linocutEffect.Properties.InputColorContext.SetValue(
                Environment.Document.ColorContext);
            // The seed is never negative because its property range is 0 to 255, so the uint cast
            // keeps its value, for example 37 stays 37.
            linocutEffect.Properties.Seed.SetValue((uint)seedByte);

            // The base update runs only after every effect property has been set for this render.
            base.OnUpdateOutput(deviceContext);
        }
    }
}
