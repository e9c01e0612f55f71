/*
 * Toggle command between the FitToWindow and ScaleFactor zoom bases, built with the same keep-tool
 * and no-wait-cursor flags as the other zoom actions. The constructor's centerOnCursor flag only
 * changes how fit-to-window is left. Each call returns a null history memento.
 */
using PaintDotNet.Controls;
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.Actions;

internal sealed class ZoomToWindowAction
    : DocumentWorkspaceAction
{
    private readonly bool centerOnCursor;

    public ZoomToWindowAction(bool centerOnCursor)
        : base(ActionFlags.KeepToolActive | ActionFlags.DoNotUseWaitCursor)
    {
        this.centerOnCursor = centerOnCursor;
    }

    protected override HistoryMemento? OnPerformAction(DocumentWorkspace docWorkspace)
    {
        // The centerOnCursor flag applies only to this branch; switching into FitToWindow ignores
        // it.
        if (docWorkspace.ZoomBasis == ZoomBasis.FitToWindow)
        {
            if (centerOnCursor)
            {
                docWorkspace.SetZoomBasisViaCurrentPointerPosition(ZoomBasis.ScaleFactor);
            }
            else
            {
                docWorkspace.ZoomBasis = ZoomBasis.ScaleFactor;
            }
        }
        else
        {
            docWorkspace.ZoomBasis = ZoomBasis.FitToWindow;
        }

        return null;
    }
}
