/*
 * Adds the File menu's document items and Save All. New and Open show their dialogs at any time,
 * and Save All is an application action that needs no open document. Save and Save As call the
 * active workspace's own methods and run only when a document is open.
 */
using PaintDotNet.Actions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddFileDocumentItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.File.New.Text", "&New...", ShowNewImageDialog, Keys.Control | Keys.N),
            Item("Menu.File.Open.Text", "&Open...", ShowOpenFileDialog, Keys.Control | Keys.O),
            Item("Menu.File.Close.Text", "&Close", () => CloseActiveDocument(), Keys.Control | Keys.W),
            new ToolStripSeparator(),
            Item("Menu.File.Save.Text", "&Save", () => WithActiveDocument(dw => dw.PerformSave()), Keys.Control | Keys.S),
            Item("Menu.File.SaveAs.Text", "Save &As...", () => WithActiveDocument(dw => dw.PerformSaveAs()), Keys.Control | Keys.Shift | Keys.S)
        ]);
    }

    partial void AddSaveAllItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.File.SaveAll.Text", "Save A&ll", () => PerformAppWorkspaceAction(new SaveAllAction()), Keys.Control | Keys.Alt | Keys.S));
    }
}
