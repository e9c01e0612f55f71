namespace PaintDotNet.HistoryMementos;

/// <summary>
/// Turning a layer by 180 degrees is its own inverse, so undo turns it again and the redo step is
/// the same kind of memento.
/// </summary>
internal sealed class RotateLayer180HistoryMemento
    : HistoryMemento
{
    private readonly IHistoryWorkspace historyWorkspace;
    private readonly int layerIndex;

    public RotateLayer180HistoryMemento(string? name, ImageResource? image, IHistoryWorkspace historyWorkspace, int layerIndex)
        : base(name, image)
    {
        this.historyWorkspace = historyWorkspace;
        this.layerIndex = layerIndex;
    }

    protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
    {
        BitmapLayer layer = (BitmapLayer)this.historyWorkspace.Document.Layers[this.layerIndex];
        layer.Rotate180();
        layer.Invalidate();
        return new RotateLayer180HistoryMemento(this.Name, this.Image, this.historyWorkspace, this.layerIndex);
    }
}
