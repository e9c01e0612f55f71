using PaintDotNet.HistoryMementos;
using PaintDotNet.Threading.Tasks;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// What history functions that run in the background ask of the workspace.
/// </summary>
internal partial class DocumentWorkspace
    : IHistoryWorkspaceTasks
{
    public TaskManager TaskManager => field ??= new TaskManager();

    public IWin32Window Window => this;

    public IDisposable CreateWaitCursorChanger()
    {
        return new WaitCursorChanger(this);
    }
}
