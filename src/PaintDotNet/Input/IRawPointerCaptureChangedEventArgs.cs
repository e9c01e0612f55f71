/*
 * Raw pointer info arguments that name the window now capturing the pointer.
 */
using System;

namespace PaintDotNet.Input
{
    internal interface IRawPointerCaptureChangedEventArgs
        : IRawPointerInfoEventArgs
    {
        IntPtr CapturingHwnd { get; }
    }
}
