using System.Collections.Generic;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;

namespace PaintDotNet.Settings.UI
{
    /// <summary>
    /// The effects page: the quality level that effects start with, on the CPU and on the GPU, each
    /// a slider over its setting's range.
    /// </summary>
    internal sealed class EffectsSettingsPage
        : IndirectUISettingsDialogPage
    {
        public EffectsSettingsPage(EffectsSettingsSection section)
            : base(section)
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // The same two settings that the section registers, in the same order.
            List<Property> properties = new()
            {
                CreatePropertyFromAppSetting(this.Section.AppSettings.Effects.DefaultQualityLevel),
                CreatePropertyFromAppSetting(this.Section.AppSettings.Effects.DefaultQualityLevelGpu),
            };

            return new(properties);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection properties)
        {
            var ci = base.OnCreateConfigUI(properties);

            // Default Quality Level
            {
                var setting = this.Section.AppSettings.Effects.DefaultQualityLevel;
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SettingsDialog.Effects.DefaultQualityLevel.DisplayName"));
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.Description, PdnResources.GetString("SettingsDialog.Effects.DefaultQualityLevel.Description"));
            }

            // Default Quality Level (GPU)
            {
                var setting = this.Section.AppSettings.Effects.DefaultQualityLevelGpu;
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SettingsDialog.Effects.DefaultQualityLevelGpu.DisplayName"));
                ci.SetPropertyControlValue(setting.Path, ControlInfoPropertyNames.Description, PdnResources.GetString("SettingsDialog.Effects.DefaultQualityLevelGpu.Description"));
            }

            return ci;
        }
    }
}
