/*
 * Registers the routed events that KeyboardDevice raises, in pairs: each Preview event tunnels
 * from the root toward the target, and its counterpart bubbles from the target upward.
 * KeyboardDevice raises the preview first. For focus changes a handled preview cancels the move,
 * and for keys it suppresses the bubbling event.
 */
using System.Windows;

namespace PaintDotNet.UI.Input
{
    internal static class KeyboardEvents
    {
        /// <summary>
        /// The four focus events use KeyboardFocusChangedEventHandler, so handlers receive the old
        /// and new focus.
        /// </summary>
        public static readonly RoutedEvent PreviewGotKeyboardFocusEvent =
            RoutedEvent.Register(
                "PreviewGotKeyboardFocus",
                RoutingStrategy.Tunnel,
                typeof(KeyboardFocusChangedEventHandler),
                typeof(KeyboardEvents));

        public static readonly RoutedEvent GotKeyboardFocusEvent =
            RoutedEvent.Register(
                "GotKeyboardFocus",
                RoutingStrategy.Bubble,
                typeof(KeyboardFocusChangedEventHandler),
                typeof(KeyboardEvents));

        /// <summary>
        /// Also raised when the keyboard leaves or when focus is cleared before entry; on those
        /// paths Handled is ignored.
        /// </summary>
        public static readonly RoutedEvent PreviewLostKeyboardFocusEvent =
            RoutedEvent.Register(
                "PreviewLostKeyboardFocus",
                RoutingStrategy.Tunnel,
                typeof(KeyboardFocusChangedEventHandler),
                typeof(KeyboardEvents));

        public static readonly RoutedEvent LostKeyboardFocusEvent =
            RoutedEvent.Register(
                "LostKeyboardFocus",
                RoutingStrategy.Bubble,
                typeof(KeyboardFocusChangedEventHandler),
                typeof(KeyboardEvents));

        /// <summary>
        /// The four key events use KeyEventHandler, whose arguments carry the key and the repeat
        /// flag.
        /// </summary>
        public static readonly RoutedEvent PreviewKeyDownEvent =
            RoutedEvent.Register(
                "PreviewKeyDown",
                RoutingStrategy.Tunnel,
                typeof(KeyEventHandler),
                typeof(KeyboardEvents));

        public static readonly RoutedEvent KeyDownEvent =
            RoutedEvent.Register(
                "KeyDown",
                RoutingStrategy.Bubble,
                typeof(KeyEventHandler),
                typeof(KeyboardEvents));

        public static readonly RoutedEvent PreviewKeyUpEvent =
            RoutedEvent.Register(
                "PreviewKeyUp",
                RoutingStrategy.Tunnel,
                typeof(KeyEventHandler),
                typeof(KeyboardEvents));

        public static readonly RoutedEvent KeyUpEvent =
            RoutedEvent.Register(
                "KeyUp",
                RoutingStrategy.Bubble,
                typeof(KeyEventHandler),
                typeof(KeyboardEvents));
    }
}
