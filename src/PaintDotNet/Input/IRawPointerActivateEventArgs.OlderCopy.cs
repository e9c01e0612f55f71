/*
 * Pointer activation args; handlers set Result to answer the activation.
 */
namespace PaintDotNet.Input;

internal interface IRawPointerActivateEventArgs
    : IRawPointerEventArgs
{
    nint ActivatingHwnd { get; }
    HitTestResult HitTestResult { get; }
    PointerActivateResult Result { get; set; }
}
