/*
 * Callback target for raw pointer messages, with one method per message kind; the input factory
 * takes a sink when creating a message processor. Down, up and update share the update args type,
 * while activate, capture change, enter, wheel and leave each have their own.
 */
namespace PaintDotNet.Input;

internal interface IRawPointerEventSink
{
    void OnRawPointerActivate(IRawPointerActivateEventArgs e);

    void OnRawPointerCaptureChanged(IRawPointerCaptureChangedEventArgs e);

    void OnRawPointerEnter(IRawPointerEnterEventArgs e);

    void OnRawPointerUpdate(IRawPointerUpdateEventArgs e);

    void OnRawPointerDown(IRawPointerUpdateEventArgs e);

    void OnRawPointerUp(IRawPointerUpdateEventArgs e);

    void OnRawPointerWheel(IRawPointerWheelEventArgs e);

    void OnRawPointerLeave(IRawPointerLeaveEventArgs e);
}
