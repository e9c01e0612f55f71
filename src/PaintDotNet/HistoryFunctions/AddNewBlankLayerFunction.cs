/*
 * Builds a cleared layer the size of the document and names it from the layer count. It inserts
 * the layer just above the active one, makes it active, and returns a memento that removes it
 * again on undo.
 */
using System.Globalization;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Adds a transparent layer above the active one and makes it active.
/// </summary>
internal sealed class AddNewBlankLayerFunction
    : HistoryFunction
{
    public static string StaticName => PdnResources.GetString("AddNewBlankLayer.HistoryMementoName");
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuLayersAddNewLayerIcon").ImageResource;

    public AddNewBlankLayerFunction()
        : base(ActionFlags.None)
    {
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        Document document = historyWorkspace.Document;
        BitmapLayer newLayer = new(document.Size);
        newLayer.Surface.Clear();
        // The number comes from the count plus one: with 3 layers the name gets the number 4.
        newLayer.Name = string.Format(
            CultureInfo.CurrentCulture,
            PdnResources.GetString("Layer.Name.Format"),
            document.Layers.Count + 1);

        // With active index 1 the layer is inserted at 2, and the layers from index 2 upward move
        // up one place.
        int newIndex = historyWorkspace.ActiveLayerIndex + 1;

        // All setup is done before this call; only changes to the document follow it.
        EnterCriticalRegion();
        document.Layers.Insert(newIndex, newLayer);
        historyWorkspace.ActiveLayerIndex = newIndex;
        return new NewLayerHistoryMemento(StaticName, StaticImage, historyWorkspace, newIndex);
    }
}
