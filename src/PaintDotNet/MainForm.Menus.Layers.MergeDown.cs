/*
 * Adds Merge Layer Down, applied to the active document's active layer, whose index is read when
 * the item is clicked.
 */
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddMergeLayerDownItem(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Layers.MergeLayerDown.Text", MergeLayerDownFunction.StaticName ?? "&Merge Layer Down", () => WithActiveDocument(dw => dw.ApplyFunction(new MergeLayerDownFunction(dw.ActiveLayerIndex))), Keys.Control | Keys.M));
    }
}
