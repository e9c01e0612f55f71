/*
 * Adds the Acquire submenu with two sources; both run as application workspace actions, which
 * PerformAppWorkspaceAction starts without checking for an open document.
 */
using PaintDotNet.Actions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddAcquireItems(ToolStripItemCollection items)
    {
        items.Add(Menu("Menu.File.Acquire.Text", "Ac&quire",
            Item("Menu.File.Acquire.FromScannerOrCamera.Text", "From &Scanner or Camera...", () => PerformAppWorkspaceAction(new AcquireFromScannerOrCameraAction())),
            Item("Menu.File.Acquire.FromWia.Text", "From &WIA Device...", () => PerformAppWorkspaceAction(new AcquireFromWiaAction()))));
    }
}
