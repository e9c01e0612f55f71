/*
 * Offers the same eight raw pointer notifications as the sink interface, but as events that
 * several handlers can subscribe to. Down, up and update share one args type, and the rest each
 * use their own, so one handler can serve all three update-style events.
 */
using System;

namespace PaintDotNet.Input;

internal interface IRawPointerEventSource
{
    event EventHandler<IRawPointerActivateEventArgs> RawPointerActivate;

    event EventHandler<IRawPointerCaptureChangedEventArgs> RawPointerCaptureChanged;

    event EventHandler<IRawPointerEnterEventArgs> RawPointerEnter;

    event EventHandler<IRawPointerUpdateEventArgs> RawPointerUpdate;

    event EventHandler<IRawPointerUpdateEventArgs> RawPointerDown;

    event EventHandler<IRawPointerUpdateEventArgs> RawPointerUp;

    event EventHandler<IRawPointerWheelEventArgs> RawPointerWheel;

    event EventHandler<IRawPointerLeaveEventArgs> RawPointerLeave;
}
