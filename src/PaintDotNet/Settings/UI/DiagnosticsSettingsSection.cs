/*
 * Registers a Diagnostics section in the settings dialog, with its resource display name and icon,
 * which builds a DiagnosticsSettingsPage for its UI.
 */
using PaintDotNet.Dialogs;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;
using System.Text;

namespace PaintDotNet.Settings.UI
{
    internal sealed class DiagnosticsSettingsSection
        : SettingsDialogSection
    {
        public DiagnosticsSettingsSection(AppSettings appSettings)
            : base(
                appSettings,
                PdnResources.GetString("SettingsDialog.Diagnostics.DisplayName"),
                UIImageResource.Get("Icons.Settings.Diagnostics.24"))
        {
        }

        protected override TabbedDialogPage OnCreateUI()
        {
            // Called when the section needs its UI; passes itself so the page can reach the
            // section's AppSettings.
            return new DiagnosticsSettingsPage(this);
        }
    }
}
