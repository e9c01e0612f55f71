/*
 * Registers the Graphics section of the settings dialog, owning the hardware acceleration,
 * display-GPU and rendering GPU settings, and builds a GraphicsSettingsPage as its UI.
 */
using PaintDotNet.Dialogs;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;
using System.Text;

namespace PaintDotNet.Settings.UI
{
    internal sealed class GraphicsSettingsSection
        : SettingsDialogSection
    {
        public GraphicsSettingsSection(AppSettings appSettings)
            : base(
                appSettings,
                PdnResources.GetString("SettingsDialog.Graphics.DisplayName"),
                UIImageResource.Get("Icons.Settings.Graphics.24"))
        {
            // The page handles changes to all three of these settings;
            // EnableUseGpuOfDisplayWithWindow also feeds the info text.
            AddSetting(AppSettings.Graphics.EnableHardwareAccelerationForUI);
            AddSetting(AppSettings.Graphics.EnableUseGpuOfDisplayWithWindow);
            AddSetting(AppSettings.Graphics.RenderingGpuChoice);
        }

        protected override TabbedDialogPage OnCreateUI()
        {
            return new GraphicsSettingsPage(this);
        }
    }
}
