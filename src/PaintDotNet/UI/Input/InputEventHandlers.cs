/*
 * Delegate types for handlers of keyboard focus changes and cursor queries.
 */
namespace PaintDotNet.UI.Input
{
    internal delegate void KeyboardFocusChangedEventHandler(object sender, KeyboardFocusChangedEventArgs e);

    internal delegate void QueryCursorEventHandler(object sender, QueryCursorEventArgs e);
}
