/*
 * Adds Copy Selection to the Edit menu, copying from the active document; with none open the click
 * does nothing.
 */
using PaintDotNet.Actions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddCopySelectionItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Edit.CopySelection.Text", "Copy Se&lection", () => WithActiveDocument(dw => new CopySelectionToClipboardAction(dw).PerformAction())));
    }
}
