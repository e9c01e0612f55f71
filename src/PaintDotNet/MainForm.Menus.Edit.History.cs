/*
 * Adds Undo and Redo, which run through PerformDocumentWorkspaceAction, so the active tool is
 * taken off first unless the action keeps it.
 */
using PaintDotNet.Actions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddUndoRedoItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.Edit.Undo.Text", "&Undo", () => PerformDocumentWorkspaceAction(new HistoryUndoAction()), Keys.Control | Keys.Z),
            Item("Menu.Edit.Redo.Text", "&Redo", () => PerformDocumentWorkspaceAction(new HistoryRedoAction()), Keys.Control | Keys.Y)
        ]);
    }
}
