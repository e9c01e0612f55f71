/*
 * Routed event arguments with a settable Cancel flag, which a handler can set and the code raising
 * the event can check.
 */
using System.Windows;

namespace PaintDotNet.UI
{
    internal class CancelRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Starts false, so the event counts as not cancelled unless a handler sets it.
        /// </summary>
        private bool cancel;

        public bool Cancel
        {
            get
            {
                return this.cancel;
            }

            set
            {
                this.cancel = value;
            }
        }

        public CancelRoutedEventArgs(RoutedEvent routedEvent, DependencyObject source)
            : base(routedEvent, source)
        {
        }
    }
}
