/*
 * Gives routed mouse event handlers access to the raising device's state; positions, intermediate
 * points and button states are read from the device when queried, not captured when the event is
 * created. QueryCursorEventArgs adds a settable cursor for handlers to fill in.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Windows;

namespace PaintDotNet.UI.Input
{
    internal class MouseEventArgs
        : InputEventArgs
    {
        /// <summary>
        /// The only constructor takes a MouseDevice, so this cast always succeeds.
        /// </summary>
        public new MouseDevice InputDevice => (MouseDevice)base.InputDevice;
         
        public Point2Double GetPosition(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo, nameof(relativeTo));
            return this.InputDevice.GetPosition(relativeTo);
        }

        public IReadOnlyList<Point2Double> GetIntermediatePoints(UIElement relativeTo)
        {
            Validate.IsNotNull(relativeTo, nameof(relativeTo));
            return this.InputDevice.GetIntermediatePoints(relativeTo);
        }

        /// <summary>
        /// True when either of the two tracked buttons is pressed at the time of the call.
        /// </summary>
        public bool AnyPressed => LeftButton == MouseButtonState.Pressed || RightButton == MouseButtonState.Pressed;

        public MouseButtonState LeftButton => this.InputDevice.LeftButton;

        public MouseButtonState RightButton => this.InputDevice.RightButton;

        internal MouseEventArgs(MouseDevice mouseDevice, RoutedEvent routedEvent, DependencyObject source)
            : base(mouseDevice, routedEvent, source)
        {
        }
    }

    internal sealed class QueryCursorEventArgs
        : MouseEventArgs
    {
        private Cursor cursor;

        /// <summary>
        /// Handlers set this to choose the cursor; it has no value until one does.
        /// </summary>
        public Cursor Cursor
        {
            get => this.cursor;
            set => this.cursor = value;
        }

        internal QueryCursorEventArgs(MouseDevice mouseDevice, RoutedEvent routedEvent, DependencyObject source)
            : base(mouseDevice, routedEvent, source)
        {
        }
    }
}
