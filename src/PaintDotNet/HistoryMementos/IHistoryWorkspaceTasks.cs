using System;
using System.Windows.Forms;
using PaintDotNet.Threading.Tasks;

namespace PaintDotNet.HistoryMementos;

/// <summary>
/// What long history functions need of the workspace: a task manager to run their work on, the
/// window that owns their progress dialog, and the wait cursor. It stands apart from
/// IHistoryWorkspace, because its window is a Windows Forms type: a workspace without a window
/// (the tests') implements only IHistoryWorkspace, and the history functions reach these members
/// through the extension members below.
/// </summary>
internal interface IHistoryWorkspaceTasks
{
    TaskManager TaskManager { get; }

    IWin32Window? Window { get; }

    /// <summary>
    /// Shows the wait cursor until the returned object is disposed.
    /// </summary>
    IDisposable CreateWaitCursorChanger();
}

internal static class HistoryWorkspaceTasksExtensions
{
    extension(IHistoryWorkspace self)
    {
        public TaskManager TaskManager => ((IHistoryWorkspaceTasks)self).TaskManager;

        public IWin32Window? Window => ((IHistoryWorkspaceTasks)self).Window;
    }

    public static IDisposable CreateWaitCursorChanger(this IHistoryWorkspace self)
    {
        return ((IHistoryWorkspaceTasks)self).CreateWaitCursorChanger();
    }
}
