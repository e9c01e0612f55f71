/*
 * Two mementos that undo each other. Undoing an added layer removes it and returns a
 * DeleteLayerHistoryMemento holding that layer object. Undoing that memento reinserts the same
 * object at the same index and returns a new NewLayerHistoryMemento. Each keeps only the workspace
 * and the index, plus the layer on the delete side, so the index must still match the document
 * when they run.
 */
namespace PaintDotNet.HistoryMementos;

/// <summary>
/// Recorded when a layer is added: undo takes the layer out again, and the redo step puts it back.
/// </summary>
internal sealed class NewLayerHistoryMemento
    : HistoryMemento
{
    private readonly IHistoryWorkspace historyWorkspace;
    private readonly int layerIndex;

    public NewLayerHistoryMemento(string? name, ImageResource? image, IHistoryWorkspace historyWorkspace, int layerIndex)
        : base(name, image)
    {
        this.historyWorkspace = historyWorkspace;
        this.layerIndex = layerIndex;
    }

    protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
    {
        Document document = this.historyWorkspace.Document;
        Layer layer = document.Layers[this.layerIndex];
        // The layer object is captured before removal so that redo reinserts the same layer,
        // including its pixels and properties.
        DeleteLayerHistoryMemento redoMemento = new(this.Name, this.Image, this.historyWorkspace, layer, this.layerIndex);
        document.Layers.RemoveAt(this.layerIndex);

        // Keeps the active index in range: with 3 layers, if index 2 is active and removed, 2
        // layers remain and index 1 becomes active. An active index below the removed one is left
        // unchanged.
        if (this.historyWorkspace.ActiveLayerIndex >= document.Layers.Count)
        {
            this.historyWorkspace.ActiveLayerIndex = document.Layers.Count - 1;
        }

        document.Invalidate();
        return redoMemento;
    }
}

/// <summary>
/// Recorded when a layer is taken out: undo puts the kept layer back at its index.
/// </summary>
internal sealed class DeleteLayerHistoryMemento
    : HistoryMemento
{
    private readonly IHistoryWorkspace historyWorkspace;
    private readonly Layer layer;
    private readonly int layerIndex;

    public DeleteLayerHistoryMemento(string? name, ImageResource? image, IHistoryWorkspace historyWorkspace, Layer layer, int layerIndex)
        : base(name, image)
    {
        this.historyWorkspace = historyWorkspace;
        this.layer = layer;
        this.layerIndex = layerIndex;
    }

    protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
    {
        Document document = this.historyWorkspace.Document;
        // Layers at and above this index move up one place.
        document.Layers.Insert(this.layerIndex, this.layer);
        this.historyWorkspace.ActiveLayerIndex = this.layerIndex;
        document.Invalidate();
        // The returned memento removes the same index again.
        return new NewLayerHistoryMemento(this.Name, this.Image, this.historyWorkspace, this.layerIndex);
    }
}
