using PaintDotNet.HistoryFramework;

namespace PaintDotNet.Controls;

internal static class AppWorkspaceHistoryExtensions
{
    /// <summary>
    /// Steps a history back on behalf of the app workspace: the step is undone in the history,
    /// and the document marked changed is the one of the active document workspace.
    /// </summary>
    public static void StepBackward(this HistoryStack history, AppWorkspace appWorkspace)
    {
        history.StepBackward(appWorkspace.ActiveDocumentWorkspace.NotNull("appWorkspace.ActiveDocumentWorkspace"));
    }
}
