using PaintDotNet.Dialogs;
using PaintDotNet.Resources;
using PaintDotNet.Settings.App;

namespace PaintDotNet.Settings.UI;

/// <summary>
/// The settings dialog: one section for each group of the program's settings, the first shown
/// unless another section type is asked for.
/// </summary>
internal sealed class SettingsDialog
    : TabbedDialog
{
    public SettingsDialog(AppSettings appSettings, Type? currentSectionType = null)
    {
        ArgumentNullException.ThrowIfNull(appSettings);

        this.Text = PdnResources.GetString("SettingsDialog.Text");

        InitializeSections(
            [
                new UISettingsSection(appSettings),
                new CanvasSettingsSection(appSettings),
                new ColorManagementSettingsSection(appSettings),
                new GraphicsSettingsSection(appSettings),
                new PenAndTabletSettingsSection(appSettings),
                new EffectsSettingsSection(appSettings),
                new DiagnosticsSettingsSection(appSettings),
            ],
            currentSectionType);
    }
}
