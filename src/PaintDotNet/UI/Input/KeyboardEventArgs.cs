/*
 * Base class for keyboard event arguments; the constructor accepts only a KeyboardDevice, so the
 * cast in KeyboardDevice always succeeds.
 */
using System.Windows;

namespace PaintDotNet.UI.Input
{
    internal class KeyboardEventArgs
        : InputEventArgs
    {
        public KeyboardDevice KeyboardDevice
        {
            get
            {
                return (KeyboardDevice)this.InputDevice;
            }
        }

        protected KeyboardEventArgs(
            KeyboardDevice keyboard,
            RoutedEvent routedEvent,
            DependencyObject source)
            : base(keyboard, routedEvent, source)
        {
        }
    }
}
