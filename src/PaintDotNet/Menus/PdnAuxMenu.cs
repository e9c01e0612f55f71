using PaintDotNet.Resources;
using PaintDotNet.Updates;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PaintDotNet.Menus;

/// <summary>
/// The commands of the Help menu that reach the program's services: the check for updates.
/// </summary>
internal static class PdnAuxMenu
{
    /// <summary>
    /// Runs the <see cref="UpdatesStateMachine"/> off the UI thread, then says over owner what it
    /// found: a newer release (and the page it is downloaded from), none, or why the check failed.
    /// </summary>
    public static async void CheckForUpdates(IWin32Window owner)
    {
        UpdatesStateMachine stateMachine = new() { UIContext = owner };

        await Task.Run(() =>
        {
            stateMachine.Start();
            stateMachine.ProcessInput(UpdatesAction.Continue);
        });

        string caption = GetText("UpdatesDialog.Text", "Check for Updates");

        switch (stateMachine.CurrentState)
        {
            case UpdateAvailableState available:
                string availableFormat = GetText("UpdatesDialog.UpdateAvailable.Format", "A newer version is available: {0} ({1}).\n\nIt can be downloaded from {2}");
                MessageBox.Show(
                    stateMachine.UIContext,
                    string.Format(CultureInfo.CurrentCulture, availableFormat, available.Release.Version, available.Release.Milestone, available.Manifest.DownloadPageUri),
                    caption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                break;

            case UpToDateState:
                MessageBox.Show(stateMachine.UIContext, GetText("UpdatesDialog.UpToDate", "This is the latest version."), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                break;

            case UpdatesErrorState error:
                string errorFormat = GetText("UpdatesDialog.Error.Format", "The check for updates failed: {0}");
                MessageBox.Show(
                    stateMachine.UIContext,
                    string.Format(CultureInfo.CurrentCulture, errorFormat, error.Exception.Message),
                    caption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                break;
        }
    }

    private static string GetText(string resourceName, string fallback)
    {
        return PdnResources.GetString(resourceName) ?? fallback;
    }
}
