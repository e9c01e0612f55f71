/*
 * Clones a bitmap layer's surface when constructed. Undo first builds the opposite memento from
 * the current pixels, then copies the saved ones back. Flush disposes the saved copy.
 */
namespace PaintDotNet.HistoryMementos;

/// <summary>
/// Keeps a copy of one bitmap layer's pixels; undo copies them back, and the redo step keeps the
/// pixels they replaced.
/// </summary>
internal sealed class BitmapHistoryMemento
    : HistoryMemento
{
    private readonly IHistoryWorkspace historyWorkspace;
    private readonly int layerIndex;
    private Surface? savedPixels;

    public BitmapHistoryMemento(string? name, ImageResource? image, IHistoryWorkspace historyWorkspace, int layerIndex)
        : base(name, image)
    {
        this.historyWorkspace = historyWorkspace;
        this.layerIndex = layerIndex;
        // The cast throws if the layer at this index is not a BitmapLayer, and the memento must be
        // constructed before the pixels change.
        this.savedPixels = ((BitmapLayer)historyWorkspace.Document.Layers[layerIndex]).Surface.Clone();
    }

    protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
    {
        // Built before the copy, so it clones the pixels that undo is about to overwrite; undoing
        // it restores them.
        BitmapHistoryMemento redoMemento = new(this.Name, this.Image, this.historyWorkspace, this.layerIndex);
        BitmapLayer layer = (BitmapLayer)this.historyWorkspace.Document.Layers[this.layerIndex];
        // NotNull throws once Flush has released the saved copy.
        layer.Surface.CopySurface(this.savedPixels.NotNull("this.savedPixels"));
        layer.Invalidate();
        progressCallback?.Invoke(this, new ProgressEventArgs(100.0));
        return redoMemento;
    }

    protected override void OnFlush()
    {
        // The field is set to null afterwards, so a second flush does nothing.
        this.savedPixels?.Dispose();
        this.savedPixels = null;
    }
}
