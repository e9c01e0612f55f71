/*
 * Arguments for pointer button events, naming which button changed and exposing that button's
 * state as the pointer device reports it.
 */
using PaintDotNet.Input;
using System.Windows;

namespace PaintDotNet.UI.Input
{
    internal sealed class PointerButtonEventArgs
        : PointerEventArgs
    {
        private readonly PointerButton changedButton;
        public PointerButton ChangedButton
        {
            get
            {
                return this.changedButton;
            }
        }

        public PointerButtonState ButtonState
        {
            get
            {
                // Reads the device's current state for the changed button on each access rather
                // than a value captured when the event was raised. For example, a Right change
                // returns the device's RightButton.
                switch (this.changedButton)
                {
                    case PointerButton.Left:
                        return this.InputDevice.LeftButton;

                    case PointerButton.Right:
                        return this.InputDevice.RightButton;

                    case PointerButton.Middle:
                        return this.InputDevice.MiddleButton;

                    case PointerButton.XButton1:
                        return this.InputDevice.XButton1;

                    case PointerButton.XButton2:
                        return this.InputDevice.XButton2;

                    // Any PointerButton value other than the five handled above throws
                    // InternalErrorException.
                    default:
                        throw new InternalErrorException();
                }
            }
        }

        internal PointerButtonEventArgs(PointerDevice pointerDevice, RoutedEvent routedEvent, DependencyObject source, PointerButton changedButton)
            : base(pointerDevice, routedEvent, source)
        {
            this.changedButton = changedButton;
        }
    }
}
