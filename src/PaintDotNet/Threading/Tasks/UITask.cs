/*
 * Non-generic UI task for work with no result, which fixes the result type to Unit.
 */
using System.Windows.Forms;
using PaintDotNet.Functional;

namespace PaintDotNet.Threading.Tasks
{
    public abstract class UITask
        : UITask<Unit>
    {
        public UITask(TaskManager taskManager, IWin32Window uiOwner)
            : base(taskManager, uiOwner)
        {
        }
    }
}
