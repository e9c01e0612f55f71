/*
 * Pointer event arguments for QueryCursor with a settable Cursor, null by default, that handlers
 * can fill in.
 */
using System.Windows;
using System.Windows.Input;

namespace PaintDotNet.UI.Input
{
    internal sealed class QueryCursorEventArgs : PointerEventArgs
    {
        public Cursor? Cursor { get; set; }

        internal QueryCursorEventArgs(PointerDevice pointerDevice, RoutedEvent routedEvent, DependencyObject source)
            : base(pointerDevice, routedEvent, source)
        {
        }
    }
}
