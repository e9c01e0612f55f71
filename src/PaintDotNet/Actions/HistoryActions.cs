/*
 * Undo and redo actions step the workspace history by one entry and queue a history-navigation
 * update. Both keep the current tool active and return null, so they add no history entry.
 */
using PaintDotNet.Controls;
using PaintDotNet.HistoryMementos;
using System.Windows.Forms;

namespace PaintDotNet.Actions;

internal sealed class HistoryRedoAction() : DocumentWorkspaceAction(ActionFlags.KeepToolActive)
{
    protected override HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace)
    {
        // The last element is the top of the redo stack. An empty stack, or a NullHistoryMemento
        // on top, skips the step.
        if (docWorkspace.History.RedoStack.Count > 0
            && docWorkspace.History.RedoStack[docWorkspace.History.RedoStack.Count - 1] is not NullHistoryMemento)
        {
            using var wcc = new WaitCursorChanger(docWorkspace.FindForm());
            docWorkspace.History.StepForward(docWorkspace);
            docWorkspace.QueueUpdate(ControlUpdateAction.HistoryNavigation);
        }

        // Null tells the caller there is no memento to push, because stepping moves through
        // entries that already exist.
        return null;
    }
}

internal sealed class HistoryUndoAction() : DocumentWorkspaceAction(ActionFlags.KeepToolActive)
{
    protected override HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace)
    {
        // This mirrors redo on the undo stack: the action steps back only when the stack is
        // non-empty and its last entry is not a NullHistoryMemento.
        if (docWorkspace.History.UndoStack.Count > 0
            && docWorkspace.History.UndoStack[docWorkspace.History.UndoStack.Count - 1] is not NullHistoryMemento)
        {
            using var wcc = new WaitCursorChanger(docWorkspace.FindForm());
            docWorkspace.History.StepBackward(docWorkspace);
            docWorkspace.QueueUpdate(ControlUpdateAction.HistoryNavigation);
        }

        return null;
    }
}
