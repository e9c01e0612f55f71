/*
 * Adds Help Topics (F1) and Check for Updates to the Help menu; both hand the main form to what
 * they call and need no open document.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Menus;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddHelpTopicsItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Help.HelpTopics.Text", "Help &Topics...", () => HelpService.Instance.ShowHelp(this), Keys.F1));
    }

    partial void AddCheckForUpdatesItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Help.CheckForUpdates.Text", "Check for &Updates...", () => PdnAuxMenu.CheckForUpdates(this)));
    }
}
