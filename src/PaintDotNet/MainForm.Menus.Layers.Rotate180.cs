/*
 * Adds Rotate 180° for the active layer, with no shortcut; the layer index is taken when the item
 * is clicked.
 */
using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    partial void AddRotate180Item(ToolStripItemCollection items)
    {
        items.Add(Item("Menu.Layers.Rotate180.Text", RotateLayer180Function.StaticName ?? "Rotate &180°", () => WithActiveDocument(dw => dw.ApplyFunction(new RotateLayer180Function(dw.ActiveLayerIndex)))));
    }
}
