/*
 * Zoom-in command that passes flags to keep the current tool active and show no wait cursor, asks
 * the document workspace to zoom in, and returns no history memento.
 */
using PaintDotNet.Controls;
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.Actions;

internal sealed class ZoomInAction
    : DocumentWorkspaceAction
{
    public ZoomInAction()
        : base(ActionFlags.KeepToolActive | ActionFlags.DoNotUseWaitCursor)
    {
    }

    protected override HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace)
    {
        docWorkspace.ZoomIn();

        return null;
    }
}
