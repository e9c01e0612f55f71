using PaintDotNet.Actions;
using PaintDotNet.Controls;
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddLayersMenuItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.Layers.MergeLayerDown.Text", MergeLayerDownFunction.StaticName ?? "&Merge Layer Down", () => WithActiveDocument(dw => dw.ApplyFunction(new MergeLayerDownFunction(dw.ActiveLayerIndex))), Keys.Control | Keys.M),
            Item("Menu.Layers.Rotate180.Text", RotateLayer180Function.StaticName ?? "Rotate &180°", () => WithActiveDocument(dw => dw.ApplyFunction(new RotateLayer180Function(dw.ActiveLayerIndex))))
        ]);
    }
}
