/*
 * Zoom-out command that mirrors the zoom-in action: it keeps the tool active, shows no wait
 * cursor, calls the workspace's ZoomOut and returns a null history memento.
 */
using PaintDotNet.Controls;
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.Actions;

internal sealed class ZoomOutAction
    : DocumentWorkspaceAction
{
    public ZoomOutAction()
        : base(ActionFlags.KeepToolActive | ActionFlags.DoNotUseWaitCursor)
    {
    }

    protected override HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace)
    {
        docWorkspace.ZoomOut();

        return null;
    }
}
