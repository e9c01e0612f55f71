/*
 * Adds the Layers menu's layer items and the Layers Window toggle; the three helpers at the end
 * are shared with the layers window's buttons.
 */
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
        // Add New Layer's text comes from resources, then StaticName, then the literal. The last
        // separator parts these items from the ones appended later, and RemoveExtraSeparators
        // drops it when nothing follows.
        items.AddRange(
        [
            Item("Menu.Layers.AddNewLayer.Text", AddNewBlankLayerFunction.StaticName ?? "Add New &Layer", () => ApplyFunction(new AddNewBlankLayerFunction()), Keys.Control | Keys.Shift | Keys.N),
            Item("Menu.Layers.DeleteLayer.Text", "&Delete Layer", DeleteLayer, Keys.Control | Keys.Shift | Keys.Delete),
            Item("Menu.Layers.DuplicateLayer.Text", "D&uplicate Layer", DuplicateLayer, Keys.Control | Keys.Shift | Keys.D),
            new ToolStripSeparator(),
            Item("Menu.Layers.MoveLayerUp.Text", "Move Layer &Up", () => MoveLayer(true), Keys.Alt | Keys.PageUp),
            Item("Menu.Layers.MoveLayerDown.Text", "Move Layer Do&wn", () => MoveLayer(false), Keys.Alt | Keys.PageDown),
            new ToolStripSeparator(),
            CreateLayersWindowItem(),
            new ToolStripSeparator(),
        ]);
    }

    /// <summary>
    /// Each helper reads ActiveLayerIndex at click time, inside WithActiveDocument, so it uses the
    /// layer active then and does nothing without a document.
    /// </summary>
    private void DeleteLayer() => WithActiveDocument(dw => dw.ApplyFunction(new DeleteLayerFunction(dw.ActiveLayerIndex)));

    private void DuplicateLayer() => WithActiveDocument(dw => dw.ApplyFunction(new DuplicateLayerFunction(dw.ActiveLayerIndex)));

    private void MoveLayer(bool up) => WithActiveDocument(dw => dw.ApplyFunction(new MoveLayerFunction(dw.ActiveLayerIndex, up)));
}
