/*
 * Builds the canvas section of the settings dialog, taking its title and icon from resources. It
 * registers the four canvas settings that CanvasSettingsPage later turns into controls. The page
 * receives this section and reads those settings back through its AppSettings.
 */
using PaintDotNet.Dialogs;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;

namespace PaintDotNet.Settings.UI
{
    internal sealed class CanvasSettingsSection : SettingsDialogSection
    {
        public CanvasSettingsSection(AppSettings appSettings)
            : base(
                appSettings,
                PdnResources.GetString("SettingsDialog.Canvas.DisplayName"),
                UIImageResource.Get("Icons.Settings.Canvas.24"))
        {
            this.AddSetting(this.AppSettings.Canvas.EnableDropShadow);
            this.AddSetting(this.AppSettings.Canvas.EnableCustomBorderColor);
            this.AddSetting(this.AppSettings.Canvas.CustomBorderColor);
            this.AddSetting(this.AppSettings.Canvas.CheckerboardBrightness);
        }

        /// <summary>
        /// Creates a new page on each call and passes it this section, so the page works with the
        /// same AppSettings.
        /// </summary>
        protected override TabbedDialogPage OnCreateUI() => new CanvasSettingsPage(this);
    }
}
