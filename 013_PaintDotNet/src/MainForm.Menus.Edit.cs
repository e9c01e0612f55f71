using PaintDotNet.Actions;
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddEditMenuItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.Edit.Undo.Text", "&Undo", () => PerformDocumentWorkspaceAction(new HistoryUndoAction()), Keys.Control | Keys.Z),
            Item("Menu.Edit.Redo.Text", "&Redo", () => PerformDocumentWorkspaceAction(new HistoryRedoAction()), Keys.Control | Keys.Y),
            new ToolStripSeparator(),
            Item("Menu.Edit.Cut.Text", "Cu&t", () => WithActiveDocument(dw => new CutAction().PerformAction(dw)), Keys.Control | Keys.X),
            Item("Menu.Edit.Copy.Text", "&Copy", () => WithActiveDocument(dw => new CopyToClipboardAction(dw).PerformAction()), Keys.Control | Keys.C),
            Item("Menu.Edit.CopyMerged.Text", "Copy &Merged", () => WithActiveDocument(dw => new CopyFlattenedToClipboardAction(dw).PerformAction()), Keys.Control | Keys.Shift | Keys.C),
            Item("Menu.Edit.CopySelection.Text", "Copy Se&lection", () => WithActiveDocument(dw => new CopySelectionToClipboardAction(dw).PerformAction())),
            Item("Menu.Edit.PasteInToNewLayer.Text", "Paste into New &Layer", () => WithActiveDocument(dw => new PasteInToNewLayerAction(dw).PerformAction()), Keys.Control | Keys.Shift | Keys.V),
            new ToolStripSeparator(),
            Item("Menu.Edit.SelectAll.Text", SelectAllFunction.StaticName ?? "Select &All", () => ApplyFunction(new SelectAllFunction()), Keys.Control | Keys.A)
        ]);
    }
}
