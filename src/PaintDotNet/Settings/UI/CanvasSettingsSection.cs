/*
 * Registers the canvas section of the settings dialog under its localized name and icon. It adds
 * the same four canvas settings that CanvasSettingsPage turns into properties. OnCreateUI returns
 * a new CanvasSettingsPage bound to this section, and the page reaches the settings through the
 * section's AppSettings.
 */
using PaintDotNet.Collections;
using PaintDotNet.Data;
using PaintDotNet.Dialogs;
using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;

namespace PaintDotNet.Settings.UI
{
    internal sealed class CanvasSettingsSection
        : SettingsDialogSection
    {
        public CanvasSettingsSection(AppSettings appSettings)
            : base(appSettings, PdnResources.GetString("SettingsDialog.Canvas.DisplayName"), UIImageResource.Get("Icons.Settings.Canvas.24"))
        {
            AddSetting(this.AppSettings.Canvas.EnableDropShadow);

            AddSetting(this.AppSettings.Canvas.EnableCustomBorderColor);
            AddSetting(this.AppSettings.Canvas.CustomBorderColor);

            AddSetting(this.AppSettings.Canvas.CheckerboardBrightness);
        }

        protected override TabbedDialogPage OnCreateUI()
        {
            return new CanvasSettingsPage(this);
        }
    }
}
