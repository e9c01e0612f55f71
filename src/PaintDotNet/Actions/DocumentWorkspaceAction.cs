/*
 * Base for workspace actions: PerformAction wraps the subclass's OnPerformAction in a trace event
 * and passes back its history memento, which may be null.
 */
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.Actions
{
    internal abstract class DocumentWorkspaceAction
    {
        public DocumentWorkspaceAction(ActionFlags actionFlags)
        {
            ActionFlags = actionFlags;
        }

        public ActionFlags ActionFlags { get; }

        public HistoryMemento? PerformAction(DocumentWorkspace docWorkspace)
        {
            // The event is named like HistoryUndoAction::PerformAction and ends when the writer is
            // disposed after the call.
            using var traceWriter = Systrace.BeginEvent(GetType().Name + "::PerformAction");
            return OnPerformAction(docWorkspace);
        }

        protected abstract HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace);
    }
}
