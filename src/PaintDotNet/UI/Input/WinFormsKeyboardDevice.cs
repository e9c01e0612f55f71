/*
 * A keyboard device that relays Windows Forms key events into the base KeyboardDevice. Modifier
 * flags are copied onto the left-side modifier keys. Key down and key up go through
 * WinFormsInputHelpers, and only mapped keys are processed.
 */
using System.Windows.Forms;

namespace PaintDotNet.UI.Input
{
    internal sealed class WinFormsKeyboardDevice
        : KeyboardDevice
    {
        public WinFormsKeyboardDevice(PresentationSource presentationSource)
            : base(presentationSource)
        {
        }

        protected override bool RequestEnter()
        {
            // Entering succeeds only if the presentation source grants focus.
            return this.PresentationSource.RequestFocus();
        }

        public void RelayModifierKeys(Keys modifierKeys)
        {
            bool alt = (modifierKeys & Keys.Alt) != 0;
            bool control = (modifierKeys & Keys.Control) != 0;
            bool shift = (modifierKeys & Keys.Shift) != 0;

            // All three modifiers are written on each call, so one absent from modifierKeys is set
            // back to None.
            SetKeyStates(Key.LeftAlt, alt ? KeyStates.Down : KeyStates.None);
            SetKeyStates(Key.LeftCtrl, control ? KeyStates.Down : KeyStates.None);
            SetKeyStates(Key.LeftShift, shift ? KeyStates.Down : KeyStates.None);
        }

        public void RelayEnter(Keys modifierKeys)
        {
            // Modifiers are synced before ProcessEnter, so entry sees the current modifier state.
            RelayModifierKeys(modifierKeys);
            ProcessEnter();
        }

        public void RelayKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            var key = WinFormsInputHelpers.FromWinFormsKey(e.KeyCode);

            // Unmapped keys leave e.Handled as it was.
            if (key != Input.Key.None)
            {
                e.Handled = ProcessKeyDown(key);
            }
        }

        public void RelayKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            var key = WinFormsInputHelpers.FromWinFormsKey(e.KeyCode);

            if (key != Input.Key.None)
            {
                e.Handled = ProcessKeyUp(key);
            }
        }

        public void RelayLeave()
        {
            ProcessLeave();
        }
    }
}
