/*
 * Builds the canvas page of the settings dialog. It turns four canvas app settings into
 * properties, adds a rule tying the custom border color to its enabling checkbox, and then adjusts
 * the generated controls one property at a time. The properties, the rule and the control tweaks
 * all refer to each other by setting path, so every path used in OnCreateConfigUI must belong to a
 * setting added in OnCreatePropertyCollection.
 */
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Settings.UI
{
    internal sealed class CanvasSettingsPage
        : IndirectUISettingsDialogPage
    {
        public CanvasSettingsPage(CanvasSettingsSection section)
            : base(section)
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> wrappables = new()
            {
                CreatePropertyFromAppSetting(this.Section.AppSettings.Canvas.EnableDropShadow),

                CreatePropertyFromAppSetting(this.Section.AppSettings.Canvas.EnableCustomBorderColor),
                CreatePropertyFromAppSetting(this.Section.AppSettings.Canvas.CustomBorderColor),

                CreatePropertyFromAppSetting(this.Section.AppSettings.Canvas.CheckerboardBrightness),
            };

            List<PropertyCollectionRule> rules = new()
            {
                new ReadOnlyBoundToBooleanRule(
                    this.Section.AppSettings.Canvas.CustomBorderColor.Path,
                    this.Section.AppSettings.Canvas.EnableCustomBorderColor.Path,
                    true),
            };

            return new(wrappables, rules);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection properties)
        {
            // Starts from the control layout that the base class derives from the property
            // collection, then overrides individual control values looked up by setting path.
            var ci = base.OnCreateConfigUI(properties);

            // Enable Drop Shadow
            {
                var setting = this.Section.AppSettings.Canvas.EnableDropShadow;
                // The display name is blanked, so the only text shown for this checkbox comes from
                // the localized description.
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.Description, PdnResources.GetString("SettingsDialog.Canvas.EnableDropShadow.Description"));
            }

            // Checkerboard Brightness
            {
                var setting = this.Section.AppSettings.Canvas.CheckerboardBrightness;
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SettingsDialog.UI.CheckerboardBrightness.DisplayName"));
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.ShowSliderText, false);
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.SliderSmallChange, 0.05);
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.SliderLargeChange, 0.25);
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.UpDownIncrement, 0.01);

                // The standard checkerboard colors at brightness 0 and at brightness 1 mark the
                // two ends of the slider. Only the first color of each pair, c0 and c2, is passed
                // on as the static list choices, and c1 and c3 go unused.
                var (c0, c1) = CheckerboardUtil.GetStandardColors(0f);
                var (c2, c3) = CheckerboardUtil.GetStandardColors(1f);
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.StaticListChoices, new[] { c0, c2 });
            }

            // Enable Custom Border Color
            {
                var setting = this.Section.AppSettings.Canvas.EnableCustomBorderColor;
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.Description, PdnResources.GetString("SettingsDialog.Canvas.EnableCustomBorderColor.Description"));
            }

            // Custom Border Color
            {
                var setting = this.Section.AppSettings.Canvas.CustomBorderColor;
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.DisplayName, string.Empty);
                // Both labels are blanked, so the color wheel has no text of its own.
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.Description, string.Empty);
                ci.SetPropertyControlType(setting.Path, PropertyControlType.ColorWheel);
            }

            return ci;
        }
    }
}
