/*
 * Base for actions that may produce undo history. PerformAction wraps the subclass's
 * OnPerformAction in a trace event named after the concrete type, and ActionFlags is fixed at
 * construction.
 */
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.Actions;

internal abstract class DocumentWorkspaceAction(ActionFlags actionFlags)
{
    public ActionFlags ActionFlags { get; } = actionFlags;

    public HistoryMemento? PerformAction(DocumentWorkspace docWorkspace)
    {
        using var systrace = Systrace.BeginEvent(this.GetType().Name + "::PerformAction");
        return this.OnPerformAction(docWorkspace);
    }

    protected abstract HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace);
}
