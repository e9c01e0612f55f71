/*
 * Adds Paste, Erase Selection and Deselect to the Edit menu. Paste acts on the open document
 * directly; the other two apply history functions to it. The shown text comes from resources
 * first, then the function's StaticName, then the literal.
 */
using PaintDotNet.Actions;
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddPasteItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Edit.Paste.Text", "&Paste", () => WithActiveDocument(dw => new PasteImageAction(dw, null).PerformAction()), Keys.Control | Keys.V));
    }

    partial void AddEraseSelectionItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Edit.EraseSelection.Text", EraseSelectionFunction.StaticName ?? "&Erase Selection", () => ApplyFunction(new EraseSelectionFunction()), Keys.Delete));
    }

    partial void AddDeselectItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Edit.Deselect.Text", DeselectFunction.StaticName ?? "&Deselect", () => ApplyFunction(new DeselectFunction()), Keys.Control | Keys.D));
    }
}
