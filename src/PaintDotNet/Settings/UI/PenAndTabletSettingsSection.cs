/*
 * Defines the pen and tablet section of the settings dialog, with its display name, icon and the
 * EnablePointerInput setting, and creates a PenAndTabletSettingsPage bound to this section as its
 * UI.
 */
using PaintDotNet.Dialogs;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;

namespace PaintDotNet.Settings.UI;

internal sealed class PenAndTabletSettingsSection
    : SettingsDialogSection
{
    public PenAndTabletSettingsSection(AppSettings appSettings)
        : base(
            appSettings,
            PdnResources.GetString("SettingsDialog.PenAndTablet.DisplayName"),
            UIImageResource.Get("Icons.Settings.PenAndTablet.24"))
    {
        AddSetting(AppSettings.PenAndTablet.EnablePointerInput);
    }

    protected override TabbedDialogPage OnCreateUI()
    {
        return new PenAndTabletSettingsPage(this);
    }
}
