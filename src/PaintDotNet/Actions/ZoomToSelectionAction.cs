/*
 * Zoom-to-selection command that keeps the active tool, skips the wait cursor, delegates the zoom
 * itself to the workspace's ZoomToSelection and yields no history memento.
 */
using PaintDotNet.Controls;
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.Actions;

internal sealed class ZoomToSelectionAction
    : DocumentWorkspaceAction
{
    public ZoomToSelectionAction()
        : base(ActionFlags.KeepToolActive | ActionFlags.DoNotUseWaitCursor)
    {
    }

    protected override HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace)
    {
        docWorkspace.ZoomToSelection();

        return null;
    }
}
