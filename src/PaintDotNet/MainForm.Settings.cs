/*
 * Shows a modal settings dialog over this window for AppSettings.Instance and disposes it once it
 * closes.
 */
using PaintDotNet.Settings.App;
using PaintDotNet.Settings.UI;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void ShowSettingsDialog()
    {
        using SettingsDialog dialog = new(AppSettings.Instance);
        dialog.ShowDialog(this);
    }
}
