/*
 * Arguments for focus-change events, carrying the element losing keyboard focus and the element
 * gaining it.
 */
using System.Windows;

namespace PaintDotNet.UI.Input
{
    internal sealed class KeyboardFocusChangedEventArgs
        : KeyboardEventArgs
    {
        private readonly UIElement newFocus;
        public UIElement NewFocus
        {
            get
            {
                return this.newFocus;
            }
        }

        private readonly UIElement oldFocus;
        public UIElement OldFocus
        {
            get
            {
                return this.oldFocus;
            }
        }

        internal KeyboardFocusChangedEventArgs(
            KeyboardDevice keyboard,
            RoutedEvent routedEvent,
            DependencyObject source,
            UIElement oldFocus,
            UIElement newFocus)
            : base(keyboard, routedEvent, source)
        {
            // Either may be null: gaining focus from nothing gives a null OldFocus, and leaving or
            // clearing focus gives a null NewFocus.
            this.oldFocus = oldFocus;
            this.newFocus = newFocus;
        }
    }
}
