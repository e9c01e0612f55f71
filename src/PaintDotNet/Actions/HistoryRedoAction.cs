/*
 * Redoes the newest undone step under a wait cursor, then queues a full workspace update; it
 * returns null rather than a memento of its own.
 */
using PaintDotNet.Controls;
using PaintDotNet.HistoryMementos;
using System.Windows.Forms;

namespace PaintDotNet.Actions
{
    internal sealed class HistoryRedoAction : DocumentWorkspaceAction
    {
        public HistoryRedoAction()
            : base(ActionFlags.KeepToolActive)
        {
        }

        protected override HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace)
        {
            // The newest entry is the last element of the redo stack, and redo is skipped if it is
            // a NullHistoryMemento.
            if (docWorkspace.History.RedoStack.Count > 0 &&
                !(docWorkspace.History.RedoStack[docWorkspace.History.RedoStack.Count - 1] is NullHistoryMemento))
            {
                using (new WaitCursorChanger(docWorkspace.FindForm()))
                {
                    docWorkspace.History.StepForward(docWorkspace);
                    docWorkspace.QueueUpdate(ControlUpdateAction.All);
                }
            }

            return null;
        }
    }
}
