/*
 * Base for workspace actions: PerformAction runs the subclass's OnPerformAction inside a trace
 * event named after the runtime type.
 */
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Actions;

internal abstract class AppWorkspaceAction
{
    protected abstract void OnPerformAction(AppWorkspace appWorkspace);

    public AppWorkspaceAction()
    {
    }

    public void PerformAction(AppWorkspace appWorkspace)
    {
        // For example, AcquireFromWiaAction gives "AcquireFromWiaAction::PerformAction", and the
        // using ends the event even if the override throws.
        using (Systrace.BeginEvent(this.GetType().Name + "::PerformAction"))
        {
            this.OnPerformAction(appWorkspace);
        }
    }
}
