/*
 * Routed event arguments that also carry the input device that produced the event, so handlers can
 * query that device's state.
 */
using System.Windows;

namespace PaintDotNet.UI.Input
{
    internal class InputEventArgs
        : RoutedEventArgs
    {
        private InputDevice inputDevice;
        public InputDevice InputDevice
        {
            get
            {
                return this.inputDevice;
            }
        }

        internal InputEventArgs(InputDevice inputDevice, RoutedEvent routedEvent, DependencyObject source)
            : base(routedEvent, source)
        {
            this.inputDevice = inputDevice;
        }
    }
}
