/*
 * Routed event arguments carrying a Cancel flag that starts false and that any holder of the
 * instance can read or set.
 */
using System.Windows;

namespace PaintDotNet.UI
{
    internal class CancelRoutedEventArgs
        : RoutedEventArgs
    {
        private bool cancel;

        public bool Cancel
        {
            get => this.cancel;
            set => this.cancel = value;
        }

        public CancelRoutedEventArgs(RoutedEvent routedEvent, DependencyObject source)
            : base(routedEvent, source)
        {
        }
    }
}
