/*
 * Carries a size before and after a change for a routed event and reports whether the width and
 * the height differ.
 */
using PaintDotNet.Rendering;
using System.Windows;

namespace PaintDotNet.UI
{
    internal sealed class SizeChangedEventArgs : RoutedEventArgs
    {
        private SizeDouble previousSize;
        private SizeDouble newSize;

        public SizeDouble PreviousSize => previousSize;

        public SizeDouble NewSize => newSize;

        /// <summary>
        /// Exact floating-point comparison: any difference counts, and NaN on either side always
        /// reports a change.
        /// </summary>
        public bool WidthChanged => previousSize.Width != newSize.Width;

        public bool HeightChanged => previousSize.Height != newSize.Height;

        public SizeChangedEventArgs(SizeDouble previousSize, SizeDouble newSize, RoutedEvent routedEvent, DependencyObject source)
            : base(routedEvent, source)
        {
            this.previousSize = previousSize;
            this.newSize = newSize;
        }
    }
}
