using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Takes a layer out of the document; the layer below it (or the new bottom one) becomes active.
/// The last layer of a document stays. The memento puts the layer back at its index.
/// </summary>
internal sealed class DeleteLayerFunction
    : HistoryFunction
{
    private readonly int layerIndex;

    public static string StaticName => PdnResources.GetString("DeleteLayer.HistoryMementoName") ?? "Delete Layer";
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuLayersDeleteLayerIcon").ImageResource;

    public DeleteLayerFunction(int layerIndex)
        : base(ActionFlags.None)
    {
        this.layerIndex = layerIndex;
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        Document document = historyWorkspace.Document;

        if (document.Layers.Count <= 1)
        {
            return null;
        }

        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual((uint)this.layerIndex, (uint)document.Layers.Count, "layerIndex");

        Layer layer = document.Layers[this.layerIndex];
        DeleteLayerHistoryMemento memento = new(StaticName, StaticImage, historyWorkspace, layer, this.layerIndex);

        EnterCriticalRegion();
        document.Layers.RemoveAt(this.layerIndex);
        historyWorkspace.ActiveLayerIndex = Math.Max(0, this.layerIndex - 1);
        document.Invalidate();
        return memento;
    }
}
