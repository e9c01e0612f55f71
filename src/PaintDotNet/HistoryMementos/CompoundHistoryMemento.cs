using System;
using System.Collections.Generic;

namespace PaintDotNet.HistoryMementos;

/// <summary>
/// Several mementos recorded as one history step. They are undone in the reverse order of their
/// addition, and the redo step undoes the redo mementos in the order of the original steps.
/// </summary>
internal sealed class CompoundHistoryMemento
    : HistoryMemento
{
    private readonly List<HistoryMemento> mementos = new();

    public CompoundHistoryMemento(string? name, ImageResource? image)
        : base(name, image)
    {
    }

    public CompoundHistoryMemento(string? name, ImageResource? image, IEnumerable<HistoryMemento?> mementos)
        : base(name, image)
    {
        foreach (HistoryMemento? memento in mementos)
        {
            AddMemento(memento);
        }
    }

    public int Count => this.mementos.Count;

    /// <summary>
    /// Null mementos (steps that changed nothing) are skipped.
    /// </summary>
    public void AddMemento(HistoryMemento? memento)
    {
        if (memento is not null)
        {
            this.mementos.Add(memento);
        }
    }

    protected override HistoryMemento OnUndo(ProgressEventHandler progressCallback)
    {
        List<HistoryMemento> redoMementos = new(this.mementos.Count);

        for (int i = this.mementos.Count - 1; i >= 0; --i)
        {
            redoMementos.Add(this.mementos[i].PerformUndo(progressCallback));
        }

        // redoMementos[0] redoes the last step; undoing the compound redo must run the first step
        // first, so the list is reversed.
        redoMementos.Reverse();
        return new CompoundHistoryMemento(this.Name, this.Image, redoMementos);
    }

    protected override void OnFlush()
    {
        foreach (HistoryMemento memento in this.mementos)
        {
            memento.Flush();
        }

        this.mementos.Clear();
    }
}
