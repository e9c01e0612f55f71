using PaintDotNet.HistoryFunctions;
using System.Windows.Forms;

namespace PaintDotNet;

internal sealed partial class MainForm
{
    /// <summary>
    /// Add, delete, duplicate and move the layers; each acts on the active layer (chosen in the
    /// layers window) and is one history step.
    /// </summary>
    partial void AddLayerItems(ToolStripItemCollection items)
    {
        items.AddRange(
        [
            Item("Menu.Layers.AddNewLayer.Text", AddNewBlankLayerFunction.StaticName ?? "Add New &Layer", () => ApplyFunction(new AddNewBlankLayerFunction()), Keys.Control | Keys.Shift | Keys.N),
            Item("Menu.Layers.DeleteLayer.Text", "&Delete Layer", () => WithActiveDocument(dw => dw.ApplyFunction(new DeleteLayerFunction(dw.ActiveLayerIndex))), Keys.Control | Keys.Shift | Keys.Delete),
            Item("Menu.Layers.DuplicateLayer.Text", "D&uplicate Layer", () => WithActiveDocument(dw => dw.ApplyFunction(new DuplicateLayerFunction(dw.ActiveLayerIndex))), Keys.Control | Keys.Shift | Keys.D),
            new ToolStripSeparator(),
            Item("Menu.Layers.MoveLayerUp.Text", "Move Layer &Up", () => WithActiveDocument(dw => dw.ApplyFunction(new MoveLayerFunction(dw.ActiveLayerIndex, true))), Keys.Alt | Keys.PageUp),
            Item("Menu.Layers.MoveLayerDown.Text", "Move Layer Do&wn", () => WithActiveDocument(dw => dw.ApplyFunction(new MoveLayerFunction(dw.ActiveLayerIndex, false))), Keys.Alt | Keys.PageDown),
            new ToolStripSeparator(),
            CreateLayersWindowItem(),
            new ToolStripSeparator(),
        ]);
    }
}
