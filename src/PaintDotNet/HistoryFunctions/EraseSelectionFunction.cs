/*
 * Clears the active bitmap layer's selected pixels and then the selection itself, recording both
 * changes in one compound memento that undoes them together.
 */
using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Makes the selected pixels of the active layer transparent and then deselects; one history step
/// undoes both.
/// </summary>
internal sealed class EraseSelectionFunction
    : HistoryFunction
{
    public static string StaticName => PdnResources.GetString("EraseSelectionAction.Name");
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuEditEraseSelectionIcon").ImageResource;

    public EraseSelectionFunction()
        : base(ActionFlags.None)
    {
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        // No history step is recorded when nothing is selected or the active layer is not a bitmap
        // layer.
        if (historyWorkspace.Selection.IsEmpty || historyWorkspace.ActiveLayer is not BitmapLayer layer)
        {
            return null;
        }

        int layerIndex = historyWorkspace.ActiveLayerIndex;
        // The scans are materialized now because the selection is reset below.
        RectInt32[] scans = historyWorkspace.Selection.GetPixelScans(layer.Bounds).ToArray();
        CompoundHistoryMemento result = new(StaticName, StaticImage);
        // Both mementos are created before the fill, because BitmapHistoryMemento copies the
        // pixels in its constructor; they capture the state that undo goes back to.
        result.AddMemento(new BitmapHistoryMemento(StaticName, StaticImage, historyWorkspace, layerIndex));
        result.AddMemento(new SelectionHistoryMemento(StaticName, StaticImage, historyWorkspace));

        EnterCriticalRegion();
        // Only the selected scans are written; pixels outside the selection keep their values.
        layer.Surface.Fill(scans, ColorBgra.TransparentBlack);
        layer.Invalidate();
        historyWorkspace.Selection.Reset();
        return result;
    }
}
