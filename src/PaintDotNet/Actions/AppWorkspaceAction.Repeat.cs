/*
 * Base for workspace actions: the public PerformAction runs the subclass's OnPerformAction inside
 * a trace event named after the concrete type.
 */
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Actions;

internal abstract class AppWorkspaceAction
{
    public AppWorkspaceAction()
    {
    }

    public void PerformAction(AppWorkspace appWorkspace)
    {
        // The using block closes the trace event even when OnPerformAction throws.
        using (Systrace.BeginEvent(GetType().Name + "::PerformAction"))
        {
            OnPerformAction(appWorkspace);
        }
    }

    protected abstract void OnPerformAction(AppWorkspace appWorkspace);
}
