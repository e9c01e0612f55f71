/*
 * Adds the View menu's zoom items. Each runs through PerformDocumentWorkspaceAction, so it needs
 * an open document, and the tool is taken off during it unless the action keeps it. Keys.Oemplus
 * and Keys.OemMinus are the plus and minus keys of the main keyboard.
 */
using PaintDotNet.Actions;
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddViewMenuItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.View.ZoomIn.Text", "Zoom &In", () => PerformDocumentWorkspaceAction(new ZoomInAction()), Keys.Control | Keys.Oemplus),
            Item("Menu.View.ZoomOut.Text", "Zoom &Out", () => PerformDocumentWorkspaceAction(new ZoomOutAction()), Keys.Control | Keys.OemMinus),
            Item("Menu.View.ZoomToWindow.Text", "Zoom to &Window", () => PerformDocumentWorkspaceAction(new ZoomToWindowAction(false)), Keys.Control | Keys.B),
            Item("Menu.View.ZoomToSelection.Text", "Zoom to &Selection", () => PerformDocumentWorkspaceAction(new ZoomToSelectionAction()), Keys.Control | Keys.Shift | Keys.A)
        ]);
    }
}
