using System;
using System.Threading;

namespace PaintDotNet.HistoryMementos;

/// <summary>
/// One step of the history. Undoing a memento puts the workspace back as it was before the step
/// and returns the memento that redoes it (undoing that one again repeats the step).
/// </summary>
internal abstract class HistoryMemento
{
    private static int nextId;
    private HistoryMementoData? data;

    protected HistoryMemento(string? name, ImageResource? image)
    {
        this.Name = name!;
        this.Image = image!;
        this.ID = Interlocked.Increment(ref nextId);
    }

    public string Name { get; set; }

    public ImageResource Image { get; set; }

    /// <summary>
    /// Number unique to this memento, so a memento can be found again in the stacks.
    /// </summary>
    public int ID { get; }

    /// <summary>
    /// What the memento keeps to undo its step; the subclasses set it.
    /// </summary>
    protected HistoryMementoData? Data
    {
        get => this.data;
        set => this.data = value;
    }

    /// <summary>
    /// Undoes the step and returns the memento that redoes it, with this memento's name and image.
    /// </summary>
    public HistoryMemento PerformUndo(ProgressEventHandler? progressCallback)
    {
        HistoryMemento redoMemento = OnUndo(progressCallback!);
        redoMemento.Name = this.Name;
        redoMemento.Image = this.Image;
        return redoMemento;
    }

    protected abstract HistoryMemento OnUndo(ProgressEventHandler progressCallback);

    /// <summary>
    /// Drops what the memento keeps; called when it falls off the history for good.
    /// </summary>
    public void Flush()
    {
        OnFlush();
        this.data = null;
    }

    protected virtual void OnFlush()
    {
    }
}
