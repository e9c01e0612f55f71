/*
 * Registers the Effects section of the settings dialog, owning the two effects default quality
 * settings and building an EffectsSettingsPage as its UI.
 */
using PaintDotNet.Dialogs;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;
using System.Text;

namespace PaintDotNet.Settings.UI
{
    internal sealed class EffectsSettingsSection
        : SettingsDialogSection
    {
        public EffectsSettingsSection(AppSettings appSettings)
            : base(
                appSettings,
                PdnResources.GetString("SettingsDialog.Effects.DisplayName"),
                UIImageResource.Get("Icons.Settings.Effects.24"))
        {
            // Both quality settings are registered here; the GPU one is also overwritten by the
            // graphics page when the rendering GPU changes.
            AddSetting(AppSettings.Effects.DefaultQualityLevel);
            AddSetting(AppSettings.Effects.DefaultQualityLevelGpu);
        }

        protected override TabbedDialogPage OnCreateUI()
        {
            return new EffectsSettingsPage(this);
        }
    }
}
