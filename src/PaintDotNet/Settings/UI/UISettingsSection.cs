/*
 * Builds the UI section of the settings dialog: it passes the app settings, a localized display
 * name and an icon to the base, registers the UI settings it covers, and creates its page on
 * request.
 */
using PaintDotNet.Dialogs;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;

namespace PaintDotNet.Settings.UI
{
    internal sealed class UISettingsSection
        : SettingsDialogSection
    {
        public UISettingsSection(AppSettings appSettings)
            : base(
                appSettings,
                PdnResources.GetString("SettingsDialog.UI.DisplayName"),
                UIImageResource.Get("Icons.Settings.UI.24"))
        {
            // Each AddSetting call registers one AppSettings.UI setting with this section.
            AddSetting(AppSettings.UI.Language);
            AddSetting(AppSettings.UI.TranslucentWindows);
            AddSetting(AppSettings.UI.AeroColorScheme);
            AddSetting(AppSettings.UI.DefaultTextAntialiasMode);
            AddSetting(AppSettings.UI.DefaultTextRenderingMode);
            AddSetting(AppSettings.UI.EnableAnimations);
            AddSetting(AppSettings.UI.EnableOverscroll);
        }

        /// <summary>
        /// The page receives this section, so it works with the settings added in the constructor.
        /// </summary>
        protected override TabbedDialogPage OnCreateUI() => new UISettingsPage(this);
    }
}
