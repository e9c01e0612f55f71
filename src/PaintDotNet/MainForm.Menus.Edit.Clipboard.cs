/*
 * Adds Cut, Copy and Copy Merged to the Edit menu; each runs its action on the active document
 * workspace and does nothing when no document is open, as WithActiveDocument decides.
 */
using PaintDotNet.Actions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddCutCopyItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.Edit.Cut.Text", "Cu&t", () => WithActiveDocument(dw => new CutAction().PerformAction(dw)), Keys.Control | Keys.X),
            Item("Menu.Edit.Copy.Text", "&Copy", () => WithActiveDocument(dw => new CopyToClipboardAction(dw).PerformAction()), Keys.Control | Keys.C),
            Item("Menu.Edit.CopyMerged.Text", "Copy &Merged", () => WithActiveDocument(dw => new CopyFlattenedToClipboardAction(dw).PerformAction()), Keys.Control | Keys.Shift | Keys.C)
        ]);
    }
}
