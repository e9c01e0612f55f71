/*
 * Arguments for key down and key up events, carrying the key and whether the press repeats a key
 * that was already down.
 */
using System.Windows;

namespace PaintDotNet.UI.Input
{
    internal class KeyEventArgs
        : KeyboardEventArgs
    {
        private readonly bool isRepeat;
        public bool IsRepeat
        {
            get
            {
                return this.isRepeat;
            }
        }

        private readonly Key key;
        public Key Key
        {
            get
            {
                return this.key;
            }
        }

        /// <summary>
        /// Read from the keyboard device on each access, so it reports the key's current state
        /// rather than a snapshot taken when the event was raised.
        /// </summary>
        public KeyStates KeyStates
        {
            get
            {
                return this.KeyboardDevice.GetKeyStates(this.Key);
            }
        }

        public bool IsDown
        {
            get
            {
                // IsDown tests only the Down flag; IsUp is simply its negation.
                return (this.KeyStates & KeyStates.Down) == KeyStates.Down;
            }
        }

        public bool IsUp
        {
            get
            {
                return !this.IsDown;
            }
        }

        internal KeyEventArgs(KeyboardDevice keyboard, RoutedEvent routedEvent, DependencyObject source, Key key, bool isRepeat)
            : base(keyboard, routedEvent, source)
        {
            this.key = key;
            this.isRepeat = isRepeat;
        }
    }
}
