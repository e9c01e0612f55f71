/*
 * Adds the About item, which shows the About dialog modally over the main form.
 */
using PaintDotNet.Actions;
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;
using PaintDotNet.Dialogs;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddHelpMenuItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.Help.About.Text", "&About...", ShowAboutDialog)
        ]);
    }

    private void ShowAboutDialog()
    {
        using AboutDialog dialog = new();
        // The using declaration disposes the dialog once ShowDialog returns, however it was
        // closed.
        dialog.ShowDialog(this);
    }
}
