/*
 * Applies a halftone screen to the source image on the GPU by wrapping a PdnHalftoneEffect and
 * mapping the dialog's settings onto it. OnCreatePropertyCollection defines seven settings and a
 * rule tying BlackGeneration's read-only state to Monochrome, and OnCreateConfigUI labels and
 * shapes their controls. OnCreateOutput builds the halftone effect for the current device context
 * and stores it in halftoneEffect. OnUpdateOutput later writes every token value into that stored
 * effect, so it relies on OnCreateOutput having run first. OnInvalidateDeviceResources releases
 * the stored effect so a later OnCreateOutput builds a new one.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class HalftoneGpuEffect : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Pattern,
            CellSize,
            Angle,
            Monochrome,
            BlackGeneration,
            Softness,
            Quality,
        }

        /// <summary>
        /// Built per device in OnCreateOutput and released in OnInvalidateDeviceResources; null
        /// until the first OnCreateOutput.
        /// </summary>
        private PdnHalftoneEffect? halftoneEffect;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            var properties = new List<Property>
            {
                StaticListChoiceProperty.CreateForEnum<PdnHalftonePattern>(PropertyNames.Pattern, PdnHalftonePattern.Dots),
                new BooleanProperty(PropertyNames.Monochrome, false),
                new DoubleProperty(PropertyNames.CellSize, 8.0, 2.0, 200.0),
                new DoubleProperty(PropertyNames.Angle, 0.0, -180.0, 180.0),
                new Int32Property(PropertyNames.BlackGeneration, 75, 0, 100),
                new Int32Property(PropertyNames.Softness, 0, 0, 100),
            };

            // The Quality default is twice the shared GPU default and is clamped so it never falls
            // outside the range the property accepts; e.g. a shared default of 3 with a maximum of
            // 5 doubles to 6 and is cut to 5.
            var defaultQualityLevel = DefaultQualityLevelGpu.Value * 2;
            var clampedDefaultQualityLevel = Math.Clamp(defaultQualityLevel, DefaultQualityLevelGpu.MinValue, DefaultQualityLevelGpu.MaxValue);
            properties.Add(new Int32Property(PropertyNames.Quality, clampedDefaultQualityLevel, DefaultQualityLevelGpu.MinValue, DefaultQualityLevelGpu.MaxValue));

            var rules = new List<PropertyCollectionRule>();
            // BlackGeneration's read-only state follows the Monochrome checkbox, because the
            // black-generation amount is only sent to the effect together with the CMYK color mode
            // chosen in OnUpdateOutput.
            rules.Add(new ReadOnlyBoundToBooleanRule(PropertyNames.BlackGeneration, PropertyNames.Monochrome, false));
            return new PropertyCollection(properties, rules);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);
            // The pattern's label is supplied through the description rather than the display
            // name, and its header line is hidden.
            configUI.SetPropertyControlValue(PropertyNames.Pattern, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Pattern, ControlInfoPropertyNames.Description, PdnResources.GetString("HalftoneEffect.Pattern.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Pattern, ControlInfoPropertyNames.ShowHeaderLine, false);
            PropertyControlInfo patternControl = configUI.FindControlForPropertyName(PropertyNames.Pattern);
            patternControl.ControlType.Value = PropertyControlType.DropDown;
            // Each enum value is shown in the drop-down under its localized name instead of its
            // identifier.
            foreach (LocalizedEnumValue lev in EnumLocalizer.Create(typeof(PdnHalftonePattern)).GetLocalizedEnumValues())
            {
                patternControl.SetValueDisplayName(lev.EnumValue, lev.LocalizedName);
            }

            configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HalftoneEffect.CellSize.Text"));
            // Cell size uses a linear slider stepping by 1 (small) or 4 (large), with an up/down
            // box that also steps by 1.
            configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.UseExponentialScale, false);
            configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.ShowUpDownControl, true);
            configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.SliderSmallChange, 1d);
            configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.SliderLargeChange, 4d);
            configUI.SetPropertyControlValue(PropertyNames.CellSize, ControlInfoPropertyNames.UpDownIncrement, 1d);

            configUI.SetPropertyControlType(PropertyNames.Angle, PropertyControlType.AngleChooser);
            configUI.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HalftoneEffect.Angle.Text"));

            // As with Pattern, the checkbox text comes from the description and the display name
            // is left empty.
            configUI.SetPropertyControlValue(PropertyNames.Monochrome, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Monochrome, ControlInfoPropertyNames.Description, PdnResources.GetString("HalftoneEffect.Monochrome.Text"));

            configUI.SetPropertyControlValue(PropertyNames.BlackGeneration, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HalftoneEffect.BlackGeneration.Text"));
            configUI.SetPropertyControlValue(PropertyNames.BlackGeneration, ControlInfoPropertyNames.UseExponentialScale, false);

            configUI.SetPropertyControlValue(PropertyNames.Softness, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HalftoneEffect.Softness.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Softness, ControlInfoPropertyNames.UseExponentialScale, false);

            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("HalftoneEffect.Quality.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Quality, ControlInfoPropertyNames.UseExponentialScale, false);

            return configUI;
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Both input and output use straight (non-premultiplied) alpha, matching the straight
            // alpha mode given to the halftone effect in OnCreateOutput.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the effect held for the old device before the base class invalidates its
            // own resources.
            DisposableUtil.Free(ref this.halftoneEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            halftoneEffect = new PdnHalftoneEffect(deviceContext);
            halftoneEffect.Properties.Input.Set(Environment.SourceImage, true);
            halftoneEffect.Properties.AlphaMode.SetValue(PdnHalftoneAlphaMode.Straight);
            // The halftone effect is told the document's color context so it can interpret the
            // source pixels correctly.
            halftoneEffect.Properties.InputColorContext.SetValue(Environment.Document.ColorContext);

            return halftoneEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Every token change is treated alike: no fields of the old and new tokens are
            // compared.
            return InspectTokenAction.RenderOnlyIfPreview;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // All seven settings are read from the current token each update, so the effect always
            // reflects the latest dialog state.
            PdnHalftonePattern pattern = (PdnHalftonePattern)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.Pattern).Value!;
            double cellSize = Token.GetProperty<DoubleProperty>(PropertyNames.CellSize).Value;
            int softness = Token.GetProperty<Int32Property>(PropertyNames.Softness).Value;
            int quality = Token.GetProperty<Int32Property>(PropertyNames.Quality).Value;
            bool monochrome = Token.GetProperty<BooleanProperty>(PropertyNames.Monochrome).Value;
            int blackGeneration = Token.GetProperty<Int32Property>(PropertyNames.BlackGeneration).Value;
            double angle = Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;

            halftoneEffect!.Properties.Pattern.SetValue(pattern);
            halftoneEffect.Properties.CellSize.SetValue((float)cellSize);
            // Percent sliders are scaled to 0..1 for the effect; e.g. softness 25 becomes 0.25 and
            // the default black generation of 75 becomes 0.75.
            halftoneEffect.Properties.Softness.SetValue(softness / 100.0f);
            halftoneEffect.Properties.Quality.SetValue(quality);
            // The checkbox chooses between the two color modes; unchecked means CMYK separation.
            halftoneEffect.Properties.ColorMode.SetValue(monochrome ? PdnHalftoneColorMode.Monochrome : PdnHalftoneColorMode.Cmyk);
            halftoneEffect.Properties.BlackGeneration.SetValue(blackGeneration / 100.0f);
            halftoneEffect.Properties.Angle.SetValue((float)angle);
            // The pattern grid is anchored at the center of the selection's render bounds, so the
            // cells are laid out around that center.
            RectFloat renderBounds = Environment.Selection.RenderBounds;
            halftoneEffect.Properties.GridOrigin.SetValue(renderBounds.Center);

            // The base update runs only after all properties are set on the effect.
            base.OnUpdateOutput(deviceContext);
        }
    }
}
