/*
 * Event source for the pointer lifecycle: enter, press, move, click, double-click, release, wheel
 * and exit.
 */
using System;

namespace PaintDotNet.Input
{
    internal interface IPointerEventSource
    {
        event EventHandler<IPointerPointEventArgs> PointerEntered;
        /// <summary>
        /// Press, move and release (and wheel, through its derived type) carry point history via
        /// IPointerInputEventArgs. Enter, click, double-click and exit carry only the current
        /// point.
        /// </summary>
        event EventHandler<IPointerInputEventArgs> PointerPressed;
        event EventHandler<IPointerInputEventArgs> PointerMoved;
        event EventHandler<IPointerPointEventArgs> PointerClicked;
        event EventHandler<IPointerPointEventArgs> PointerDoubleClicked;
        event EventHandler<IPointerInputEventArgs> PointerReleased;
        event EventHandler<IPointerWheelEventArgs> PointerWheelChanged;
        event EventHandler<IPointerPointEventArgs> PointerExited;
    }
}
