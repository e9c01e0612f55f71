/*
 * Receiver for raw pointer events, with one method for each kind: device change, activation,
 * capture change, enter, down, update, up, leave and wheel.
 */
namespace PaintDotNet.Input
{
    internal interface IRawPointerEventSink
    {
        /// <summary>
        /// Device change receives only base input arguments, with no pointer ID or type.
        /// </summary>
        void OnRawPointerDeviceChange(IInputEventArgs e);
        void OnRawPointerActivate(IRawPointerActivateEventArgs e);
        void OnRawPointerCaptureChanged(IRawPointerCaptureChangedEventArgs e);
        void OnRawPointerEnter(IRawPointerInfoEventArgs e);
        void OnRawPointerDown(IRawPointerInputEventArgs e);
        void OnRawPointerUpdate(IRawPointerInputEventArgs e);
        void OnRawPointerUp(IRawPointerInputEventArgs e);
        void OnRawPointerLeave(IRawPointerInfoEventArgs e);
        void OnRawPointerWheel(IRawPointerWheelEventArgs e);
    }
}
