/*
 * Adds Paste into New Layer to the Edit menu; it runs its action only when a document is open.
 */
using PaintDotNet.Actions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddPasteInToNewLayerItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Edit.PasteInToNewLayer.Text", "Paste into New &Layer", () => WithActiveDocument(dw => new PasteInToNewLayerAction(dw).PerformAction()), Keys.Control | Keys.Shift | Keys.V));
    }
}
