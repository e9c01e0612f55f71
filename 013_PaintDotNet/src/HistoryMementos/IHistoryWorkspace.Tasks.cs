using System;
using System.Windows.Forms;
using PaintDotNet.Threading.Tasks;

namespace PaintDotNet.HistoryMementos;

/// <summary>
/// What long history functions need: a task manager to run their work on, the window that owns
/// their progress dialog, and the wait cursor.
/// </summary>
partial interface IHistoryWorkspace
{
    TaskManager TaskManager { get; }

    IWin32Window? Window { get; }

    /// <summary>
    /// Shows the wait cursor until the returned object is disposed.
    /// </summary>
    IDisposable CreateWaitCursorChanger();
}
