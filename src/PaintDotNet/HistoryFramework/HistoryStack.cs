/*
 * Keeps undo and redo mementos as two lists and moves mementos between them as the user steps
 * through history. Each step performs the top memento, stores the memento it returns on the other
 * list, and marks the workspace's document dirty. It then raises SteppedBackward or
 * SteppedForward, followed by Changed. Mementos that are dropped for good are flushed first.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.HistoryFramework;

/// <summary>
/// The undo and redo stacks of a workspace. The last item of each list is its top. A new step
/// clears the redo stack; stepping backward undoes the top undo memento and pushes its redo
/// memento, and stepping forward does the reverse.
/// </summary>
internal sealed class HistoryStack
{
    private readonly List<HistoryMemento> undoStack = new();
    private readonly List<HistoryMemento> redoStack = new();

    public IReadOnlyList<HistoryMemento> UndoStack => this.undoStack;

    public IReadOnlyList<HistoryMemento> RedoStack => this.redoStack;

    public event EventHandler? Changed;
    public event EventHandler? SteppedBackward;
    public event EventHandler? SteppedForward;

    public void PushNewMemento(HistoryMemento value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // A new step makes the redo mementos unreachable, so each one is flushed before the list
        // is cleared.
        foreach (HistoryMemento memento in this.redoStack)
        {
            memento.Flush();
        }

        this.redoStack.Clear();
        this.undoStack.Add(value);
        this.Changed?.Invoke(this, EventArgs.Empty);
    }

    public void StepBackward(IHistoryWorkspace historyWorkspace)
    {
        // An empty undo stack means no change and no events.
        if (this.undoStack.Count == 0)
        {
            return;
        }

        HistoryMemento undoMemento = this.undoStack[this.undoStack.Count - 1];
        // The memento is performed before anything is removed, so if it throws it is still on the
        // undo stack and the redo stack is unchanged.
        HistoryMemento redoMemento = undoMemento.PerformUndo(null);
        this.undoStack.RemoveAt(this.undoStack.Count - 1);
        this.redoStack.Add(redoMemento);
        MarkDirty(historyWorkspace);
        this.SteppedBackward?.Invoke(this, EventArgs.Empty);
        this.Changed?.Invoke(this, EventArgs.Empty);
    }

    public void StepForward(IHistoryWorkspace historyWorkspace)
    {
        if (this.redoStack.Count == 0)
        {
            return;
        }

        HistoryMemento redoMemento = this.redoStack[this.redoStack.Count - 1];
        // A redo memento is performed the same way as an undo memento, and what it returns goes
        // back onto the undo stack.
        HistoryMemento undoMemento = redoMemento.PerformUndo(null);
        this.redoStack.RemoveAt(this.redoStack.Count - 1);
        this.undoStack.Add(undoMemento);
        MarkDirty(historyWorkspace);
        this.SteppedForward?.Invoke(this, EventArgs.Empty);
        this.Changed?.Invoke(this, EventArgs.Empty);
    }

    public void ClearAll()
    {
        foreach (HistoryMemento memento in this.undoStack)
        {
            memento.Flush();
        }

        foreach (HistoryMemento memento in this.redoStack)
        {
            memento.Flush();
        }

        this.undoStack.Clear();
        this.redoStack.Clear();
        this.Changed?.Invoke(this, EventArgs.Empty);
    }

    private static void MarkDirty(IHistoryWorkspace historyWorkspace)
    {
        // The pattern also skips a null document.
        if (historyWorkspace.Document is Document document)
        {
            document.Dirty = true;
        }
    }
}
