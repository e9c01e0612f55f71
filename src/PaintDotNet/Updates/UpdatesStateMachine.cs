/*
 * Configures a state machine that starts in StartupState, hands UpdatesAction.Continue and
 * UpdatesAction.Cancel to the base constructor, and stores an optional window in UIContext.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Updates;
using System.Windows.Forms;

namespace PaintDotNet.Updates
{
    internal sealed class UpdatesStateMachine
        : StateMachine
    {
        private IWin32Window? uiContext;

        public UpdatesStateMachine()
            : base(new StartupState(), UpdatesAction.Continue, UpdatesAction.Cancel)
        {
        }

        public IWin32Window? UIContext
        {
            get => this.uiContext;
            set => this.uiContext = value;
        }
    }
}
