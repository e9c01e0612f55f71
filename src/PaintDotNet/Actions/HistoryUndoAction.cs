/*
 * Undoes the most recent step under a wait cursor, then queues a full workspace update; it returns
 * null rather than a memento of its own.
 */
using PaintDotNet.Actions;
using PaintDotNet.Controls;
using PaintDotNet.HistoryMementos;
using System.Windows.Forms;

namespace PaintDotNet.Actions
{
    internal sealed class HistoryUndoAction : DocumentWorkspaceAction
    {
        public HistoryUndoAction()
            : base(ActionFlags.KeepToolActive)
        {
        }

        protected override HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace)
        {
            // Nothing happens on an empty undo stack or when the top entry, the last element, is a
            // NullHistoryMemento.
            if (docWorkspace.History.UndoStack.Count > 0 &&
                !(docWorkspace.History.UndoStack[docWorkspace.History.UndoStack.Count - 1] is NullHistoryMemento))
            {
                using (new WaitCursorChanger(docWorkspace.FindForm()))
                {
                    docWorkspace.History.StepBackward(docWorkspace);
                    docWorkspace.QueueUpdate(ControlUpdateAction.All);
                }
            }

            return null;
        }
    }
}
