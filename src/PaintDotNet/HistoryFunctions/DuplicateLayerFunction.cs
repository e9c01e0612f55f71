/*
 * Clones a layer and names the copy through a format resource, with a fallback if the resource is
 * missing. It inserts the copy just above the source, makes it active and redraws the document. It
 * returns a memento whose undo removes the copy.
 */
using System.Globalization;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Resources;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// Puts a copy of a layer (its pixels and properties, named as a copy) just above it and makes
/// the copy active.
/// </summary>
internal sealed class DuplicateLayerFunction
    : HistoryFunction
{
    private readonly int layerIndex;

    public static string StaticName => PdnResources.GetString("DuplicateLayer.HistoryMementoName") ?? "Duplicate Layer";
    public static ImageResource StaticImage => UIImageResource.Get("Icons.MenuLayersDuplicateLayerIcon").ImageResource;

    public DuplicateLayerFunction(int layerIndex)
        : base(ActionFlags.None)
    {
        this.layerIndex = layerIndex;
    }

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        Document document = historyWorkspace.Document;
        // The unsigned cast folds both bounds into one test: -1 becomes 4294967295, which is never
        // below the count.
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual((uint)this.layerIndex, (uint)document.Layers.Count, "layerIndex");

        Layer source = document.Layers[this.layerIndex];
        Layer copy = source.Clone();
        // If the resource is missing, the fallback "{0} copy" gives, for example, "Background
        // copy".
        copy.Name = string.Format(
            CultureInfo.CurrentCulture,
            PdnResources.GetString("DuplicateLayer.LayerName.Format") ?? "{0} copy",
            source.Name);

        // The copy goes above the source, so the source keeps its index.
        int newIndex = this.layerIndex + 1;

        EnterCriticalRegion();
        document.Layers.Insert(newIndex, copy);
        historyWorkspace.ActiveLayerIndex = newIndex;
        document.Invalidate();
        return new NewLayerHistoryMemento(StaticName, StaticImage, historyWorkspace, newIndex);
    }
}
