/*
 * Registers the routed events that the pointer device raises, all owned by PointerEvents. Moves,
 * presses and releases come in pairs: a tunnelling Preview event is raised first, then a bubbling
 * event on the same target. Entering and exiting each have an internal bubbling event that is
 * raised before a direct one, so ancestors can follow the pointer while only the target receives
 * the direct event. Capture changes bubble up from the element gaining or losing capture.
 */
namespace PaintDotNet.UI.Input
{
    internal static class PointerEvents
    {
        /// <summary>
        /// Internal bubbling companion to PointerEntered; PointerDevice raises it first on the new
        /// target.
        /// </summary>
        internal static readonly RoutedEvent PointerEnteredBubbleEvent =
            RoutedEvent.Register(
                "PointerEnteredBubble",
                RoutingStrategy.Bubble,
                typeof(PointerEventHandler),
                typeof(PointerEvents));

        /// <summary>
        /// Direct routing: only the target's own handlers run.
        /// </summary>
        public static readonly RoutedEvent PointerEnteredEvent =
            RoutedEvent.Register(
                "PointerEntered",
                RoutingStrategy.Direct,
                typeof(PointerEventHandler),
                typeof(PointerEvents));

        /// <summary>
        /// Tunnels down to Target before PointerMoved bubbles back up.
        /// </summary>
        public static readonly RoutedEvent PreviewPointerMovedEvent =
            RoutedEvent.Register(
                "PreviewPointerMoved",
                RoutingStrategy.Tunnel,
                typeof(PointerEventHandler),
                typeof(PointerEvents));

        public static readonly RoutedEvent PointerMovedEvent =
            RoutedEvent.Register(
                "PointerMoved",
                RoutingStrategy.Bubble,
                typeof(PointerEventHandler),
                typeof(PointerEvents));

        /// <summary>
        /// The button events use PointerButtonEventHandler, whose args also carry the button that
        /// changed.
        /// </summary>
        public static readonly RoutedEvent PreviewPointerPressedEvent =
            RoutedEvent.Register(
                "PreviewPointerPressed",
                RoutingStrategy.Tunnel,
                typeof(PointerButtonEventHandler),
                typeof(PointerEvents));

        public static readonly RoutedEvent PointerPressedEvent =
            RoutedEvent.Register(
                "PointerPressed",
                RoutingStrategy.Bubble,
                typeof(PointerButtonEventHandler),
                typeof(PointerEvents));

        public static readonly RoutedEvent PreviewPointerReleasedEvent =
            RoutedEvent.Register(
                "PreviewPointerReleased",
                RoutingStrategy.Tunnel,
                typeof(PointerButtonEventHandler),
                typeof(PointerEvents));

        public static readonly RoutedEvent PointerReleasedEvent =
            RoutedEvent.Register(
                "PointerReleased",
                RoutingStrategy.Bubble,
                typeof(PointerButtonEventHandler),
                typeof(PointerEvents));

        /// <summary>
        /// Raised on the old target before PointerExited.
        /// </summary>
        internal static readonly RoutedEvent PointerExitedBubbleEvent =
            RoutedEvent.Register(
                "PointerExitedBubble",
                RoutingStrategy.Bubble,
                typeof(PointerEventHandler),
                typeof(PointerEvents));

        public static readonly RoutedEvent PointerExitedEvent =
            RoutedEvent.Register(
                "PointerExited",
                RoutingStrategy.Direct,
                typeof(PointerEventHandler),
                typeof(PointerEvents));

        public static readonly RoutedEvent GotPointerCaptureEvent =
            RoutedEvent.Register(
                "GotPointerCapture",
                RoutingStrategy.Bubble,
                typeof(PointerEventHandler),
                typeof(PointerEvents));

        public static readonly RoutedEvent LostPointerCaptureEvent =
            RoutedEvent.Register(
                "LostPointerCapture",
                RoutingStrategy.Bubble,
                typeof(PointerEventHandler),
                typeof(PointerEvents));

        /// <summary>
        /// Uses its own handler type, unlike the other pointer events.
        /// </summary>
        public static readonly RoutedEvent QueryCursorEvent =
            RoutedEvent.Register(
                "QueryCursor",
                RoutingStrategy.Bubble,
                typeof(QueryCursorEventHandler),
                typeof(PointerEvents));
    }
}
