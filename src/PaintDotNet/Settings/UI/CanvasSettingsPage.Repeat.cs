/*
 * Builds the canvas page of the settings dialog. OnCreatePropertyCollection turns four canvas app
 * settings into properties and adds one rule linking two of them. OnCreateConfigUI then adjusts
 * the controls the base class generates for those properties. Each adjustment finds its property
 * by the setting's Path, so both methods must refer to the same settings.
 */
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.VisualStyling;
using System.Collections.Generic;

namespace PaintDotNet.Settings.UI
{
    internal sealed class CanvasSettingsPage : IndirectUISettingsDialogPage
    {
        public CanvasSettingsPage(CanvasSettingsSection section)
            : base(section)
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            var props = new List<Property>();
            var rules = new List<PropertyCollectionRule>();

            props.Add(CreatePropertyFromAppSetting(this.Section.AppSettings.Canvas.EnableDropShadow));
            props.Add(CreatePropertyFromAppSetting(this.Section.AppSettings.Canvas.EnableCustomBorderColor));
            props.Add(CreatePropertyFromAppSetting(this.Section.AppSettings.Canvas.CustomBorderColor));

            // With inverse set, the custom border color stays read-only while
            // EnableCustomBorderColor is false, so the color can only be edited once the flag is
            // turned on.
            rules.Add(
                new ReadOnlyBoundToBooleanRule(
                    this.Section.AppSettings.Canvas.CustomBorderColor.Path,
                    this.Section.AppSettings.Canvas.EnableCustomBorderColor.Path,
                    inverse: true));

            props.Add(CreatePropertyFromAppSetting(this.Section.AppSettings.Canvas.CheckerboardBrightness));

            return new PropertyCollection(props, rules);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection properties)
        {
            // Starts from the base class's default controls and overrides only the chosen values
            // for each property.
            ControlInfo uiConfigInfo = base.OnCreateConfigUI(properties);
            var edsc = this.Section.AppSettings.Canvas.EnableDropShadow;
            // Blanking the display name and setting the description from resources makes that
            // resource string the text shown for this option.
            uiConfigInfo.SetPropertyControlValue(edsc.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
            uiConfigInfo.SetPropertyControlValue(edsc.Path, ControlInfoPropertyNames.Description, PdnResources.GetString("SettingsDialog.Canvas.EnableDropShadow.Description"));

            var ecb = this.Section.AppSettings.Canvas.CheckerboardBrightness;

            uiConfigInfo.SetPropertyControlValue(
                ecb.Path,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("SettingsDialog.UI.CheckerboardBrightness.DisplayName"));

            uiConfigInfo.SetPropertyControlValue(
                ecb.Path,
                ControlInfoPropertyNames.ShowSliderText,
                false);

            // With a step of 0.05 and a maximum of 0.25, the slider moves through values such as
            // 0.10, 0.15, 0.20 and 0.25.
            uiConfigInfo.SetPropertyControlValue(
                ecb.Path,
                ControlInfoPropertyNames.Step,
                0.05);

            uiConfigInfo.SetPropertyControlValue(
                ecb.Path,
                ControlInfoPropertyNames.Max,
                0.25);

            uiConfigInfo.SetPropertyControlValue(
                ecb.Path,
                ControlInfoPropertyNames.Precision,
                0.01);

            // The colors at brightness 0 and 1 become the two ends of the slider's gradient, so
            // the bar previews the checkerboard shade it sets. Only the first color of each
            // returned pair is used.
            var (darkColor, _) = CheckerboardUtil.GetStandardColors(0f);
            var (lightColor, _) = CheckerboardUtil.GetStandardColors(1f);

            uiConfigInfo.SetPropertyControlValue(
                ecb.Path,
                ControlInfoPropertyNames.SliderColorStops,
                new SrgbColor[] { darkColor, lightColor });

            var ecbc = this.Section.AppSettings.Canvas.EnableCustomBorderColor;
            uiConfigInfo.SetPropertyControlValue(ecbc.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
            uiConfigInfo.SetPropertyControlValue(ecbc.Path, ControlInfoPropertyNames.Description, PdnResources.GetString("SettingsDialog.Canvas.EnableCustomBorderColor.Description"));

            var cbc = this.Section.AppSettings.Canvas.CustomBorderColor;
            // Both labels are blanked, so this property shows only its color wheel control.
            uiConfigInfo.SetPropertyControlValue(cbc.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
            uiConfigInfo.SetPropertyControlValue(cbc.Path, ControlInfoPropertyNames.Description, string.Empty);
            uiConfigInfo.SetPropertyControlType(cbc.Path, PropertyControlType.ColorWheel);

            return uiConfigInfo;
        }
    }
}
