/*
 * A state machine that begins in a new StartupState, gets Continue and Cancel as its action list,
 * and keeps a window as UI context.
 */
using System.Windows.Forms;

namespace PaintDotNet.Updates
{
    internal sealed class UpdatesStateMachine
        : StateMachine
    {
        /// <summary>
        /// Stays null until UIContext is assigned.
        /// </summary>
        private IWin32Window uiContext;

        public UpdatesStateMachine()
            : base(new StartupState(), new object[] { UpdatesAction.Continue, UpdatesAction.Cancel })
        {
        }

        public IWin32Window UIContext
        {
            get
            {
                return uiContext;
            }

            set
            {
                uiContext = value;
            }
        }
    }
}
